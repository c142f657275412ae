// Stand-in for the vendor platform's TextRange: the offsets of a range of text.
namespace JetBrains.Util
{
  public readonly struct TextRange
  {
    public TextRange(int startOffset, int endOffset)
    {
      StartOffset = startOffset;
      EndOffset = endOffset;
    }

    public int StartOffset { get; }
    public int EndOffset { get; }
    public int Length => EndOffset - StartOffset;
    public override string ToString() => $"({StartOffset}-{EndOffset})";
  }
}
