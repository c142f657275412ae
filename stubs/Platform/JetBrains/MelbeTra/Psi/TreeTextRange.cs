// Stand-in for the vendor platform's TreeTextRange: a range of a file's syntax tree text.
namespace JetBrains.MelbeTra.Psi
{
  public readonly struct TreeTextRange
  {
    public TreeTextRange(TreeOffset startOffset, TreeOffset endOffset)
    {
      StartOffset = startOffset;
      EndOffset = endOffset;
    }

    public TreeOffset StartOffset { get; }
    public TreeOffset EndOffset { get; }
  }
}
