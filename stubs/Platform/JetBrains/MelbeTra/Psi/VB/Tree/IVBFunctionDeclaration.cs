// Stand-in for the vendor platform's IVBFunctionDeclaration: a Visual Basic declaration with a body of statements (a node of the code model: no file is parsed here, so no such node is made).
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.VB.Tree
{
  public interface IVBFunctionDeclaration : IDeclaration, IVBTreeNode
  {
    ITreeNode EndDeclaration { get; }
    ITreeNode Block { get; }
  }
}
