// Stand-in for the vendor platform's Visual Basic IMethodDeclaration: a method declaration.
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.VB.Tree
{
  public interface IMethodDeclaration : IVBFunctionDeclaration
  {
    ITreeNode Name { get; }
  }
}
