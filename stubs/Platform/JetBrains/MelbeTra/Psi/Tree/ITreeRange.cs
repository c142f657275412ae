// Stand-in for the vendor platform's ITreeRange: a run of sibling nodes of a syntax tree, from its first node to its last.
namespace JetBrains.MelbeTra.Psi.Tree
{
  public interface ITreeRange
  {
    ITreeNode First { get; }
    ITreeNode Last { get; }
  }
}
