// Stand-in for the profiling engine's TreeNode: a node of a tree served to its viewers, and its key.
namespace JetBrains.Common.Util.RemotableTree
{
  public sealed class TreeNode<TKey, TValue>
  {
    public TreeNode(TKey key) { Key = key; }

    public TKey Key { get; }
  }
}
