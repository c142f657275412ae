// Stand-in for the vendor platform's TreeRange: a run of sibling nodes, here the one node given.
namespace JetBrains.MelbeTra.Psi.Tree
{
  public class TreeRange : ITreeRange
  {
    public TreeRange(ITreeNode node)
    {
      First = node;
      Last = node;
    }

    public ITreeNode First { get; }
    public ITreeNode Last { get; }
  }
}
