// Stand-in for the vendor platform's Visual Basic IBlock: the statements of a body (a node of the code model: no file is parsed here, so no such node is made).
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.VB.Tree
{
  public interface IBlock : IStatement, IVBTreeNode
  {
  }
}
