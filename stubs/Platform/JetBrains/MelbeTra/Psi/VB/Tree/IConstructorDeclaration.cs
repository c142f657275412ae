// Stand-in for the vendor platform's Visual Basic IConstructorDeclaration: a constructor declaration.
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.VB.Tree
{
  public interface IConstructorDeclaration : IDeclaration, IVBTreeNode
  {
  }
}
