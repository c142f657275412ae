// Stand-in for the vendor platform's TreeOffset: an offset in the text of a syntax tree.
namespace JetBrains.MelbeTra.Psi
{
  public readonly struct TreeOffset
  {
    public TreeOffset(int offset) { Offset = offset; }
    public int Offset { get; }
    public bool IsValid() => Offset >= 0;
    public static TreeOffset operator +(TreeOffset offset, int delta) => new TreeOffset(offset.Offset + delta);
    public static TreeOffset operator -(TreeOffset offset, int delta) => new TreeOffset(offset.Offset - delta);
    public static bool operator <(TreeOffset left, TreeOffset right) => left.Offset < right.Offset;
    public static bool operator >(TreeOffset left, TreeOffset right) => left.Offset > right.Offset;
  }
}
