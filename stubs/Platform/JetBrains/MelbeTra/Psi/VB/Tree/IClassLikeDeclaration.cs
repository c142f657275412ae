// Stand-in for the vendor platform's IClassLikeDeclaration (a node of the code model: no file is parsed here, so no such node is made).
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.VB.Tree
{
  public interface IClassLikeDeclaration : ITypeDeclaration, IVBTreeNode
  {
    ITreeNode Body { get; }
    ITreeNode Name { get; }
  }
}
