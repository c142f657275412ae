// Stand-in for the vendor platform's TreeTextRange: a range of the text of a syntax tree.
namespace JetBrains.MelbeTra.Psi
{
  public readonly struct TreeTextRange
  {
    public static readonly TreeTextRange InvalidRange = new TreeTextRange(new TreeOffset(-1), new TreeOffset(-1));
    public TreeTextRange(TreeOffset start, TreeOffset end) { StartOffset = start; EndOffset = end; }
    public TreeTextRange(TreeOffset offset) : this(offset, offset) { }
    public TreeOffset StartOffset { get; }
    public TreeOffset EndOffset { get; }
    public int Length => EndOffset.Offset - StartOffset.Offset;
    public bool IsValid() => StartOffset.Offset >= 0 && EndOffset.Offset >= StartOffset.Offset;
    public static TreeTextRange FromLength(TreeOffset start, int length) => new TreeTextRange(start, start + length);
  }
}
