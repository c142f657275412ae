// Stand-in for the vendor platform's helpers of the virtual formatting over a tree: the leaves after a node, and the node before which an indent goes.
using JetBrains.MelbeTra.Psi.CodeStyle;
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.Impl.CodeStyle
{
  public static class VirtualFormattingTreeNodeEx
  {
    /// <summary>The next leaf of the tree after the node.</summary>
    public static ITreeNode GetNextChildlessNode(this ITreeNode node, IVirtualCodeFormatter formatter)
    {
      while (node != null && node.NextSibling == null) node = node.Parent;
      node = node?.NextSibling;
      while (node?.FirstChild != null) node = node.FirstChild;
      return node;
    }

    /// <summary>The first leaf of the node's line that is not a space: the indent goes before it.</summary>
    public static ITreeNode FindNodeToInsertIndentBefore(this ITreeNode node, IVirtualCodeFormatter formatter)
    {
      while (node?.FirstChild != null) node = node.FirstChild;
      while (node is ITokenNode token && formatter.IsPureSpace(token)) node = node.GetNextChildlessNode(formatter);
      return node;
    }
  }
}
