// Stand-in for the vendor platform's Visual Basic IOperatorDeclaration: an operator declaration.
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.VB.Tree
{
  public interface IOperatorDeclaration : IDeclaration
  {
  }
}
