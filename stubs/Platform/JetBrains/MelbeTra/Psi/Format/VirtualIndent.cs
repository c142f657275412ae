// Stand-in for the vendor platform's VirtualIndent: an indent that a formatter would give a node, relative to its parent's start.
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.Format
{
  public class VirtualIndent
  {
    public VirtualIndent(ITreeNode node, int parentStartOffset, int relativeSpaces)
    {
      Node = node;
      ParentStartOffset = parentStartOffset;
      RelativeSpaces = relativeSpaces;
    }

    public ITreeNode Node { get; }
    public int ParentStartOffset { get; }
    public int RelativeSpaces { get; }
  }
}
