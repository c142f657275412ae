// Stand-in for the vendor platform's IVBTreeNode (a node of the code model: no file is parsed here, so no such node is made).
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.VB.Tree
{
  public interface IVBTreeNode : ITreeNode
  {
    void Accept<TContext>(TreeNodeVisitor<TContext> visitor, TContext context);
  }
}
