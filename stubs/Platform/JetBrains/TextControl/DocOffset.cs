// Stand-in for the vendor platform's DocOffset: an offset of an editor's document.
namespace JetBrains.TextControl
{
  public readonly struct DocOffset
  {
    public static readonly DocOffset O = new DocOffset(0);
    public DocOffset(int offset) { Offset = offset; }
    public int Offset { get; }
    public DocOffset Minus1() => new DocOffset(Offset - 1);
    public DocRange RangeOfLength(int length) => new DocRange(this, new DocOffset(Offset + length));
    public static bool operator <=(DocOffset a, DocOffset b) => a.Offset <= b.Offset;
    public static bool operator >=(DocOffset a, DocOffset b) => a.Offset >= b.Offset;
  }
}
