// Stand-in for the vendor platform's TreeRange: a run of sibling nodes, one node or from a first to a last.
namespace JetBrains.MelbeTra.Psi.Tree
{
  public class TreeRange : ITreeRange
  {
    public TreeRange(ITreeNode node)
    {
      First = node;
      Last = node;
    }

    /// <summary>The siblings from the first node to the last.</summary>
    public TreeRange(ITreeNode first, ITreeNode last)
    {
      First = first;
      Last = last;
    }

    public ITreeNode First { get; }
    public ITreeNode Last { get; }
  }
}
