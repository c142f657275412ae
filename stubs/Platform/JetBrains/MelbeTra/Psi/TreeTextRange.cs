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

    /// <summary>Whether the other range lies within this one.</summary>
    public bool Contains(TreeTextRange other) => StartOffset.Offset <= other.StartOffset.Offset && other.EndOffset.Offset <= EndOffset.Offset;

    /// <summary>Whether this range lies within the other.</summary>
    public bool ContainedIn(ref TreeTextRange other) => other.Contains(this);

    /// <summary>Whether the ranges share some text (not only an end).</summary>
    public bool StrictIntersects(TreeTextRange other) => StartOffset.Offset < other.EndOffset.Offset && other.StartOffset.Offset < EndOffset.Offset;
    public static TreeTextRange FromLength(TreeOffset start, int length) => new TreeTextRange(start, start + length);
  }
}
