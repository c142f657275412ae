// Stand-in for the vendor platform's DocOffsetAndVirtual: an offset of an editor's document, with the virtual spaces after a line's end.
namespace JetBrains.TextControl
{
  public readonly struct DocOffsetAndVirtual
  {
    public DocOffsetAndVirtual(DocOffset offset, int virtualSpaces = 0) { Offset = offset; VirtualSpaces = virtualSpaces; }
    public DocOffset Offset { get; }
    public int VirtualSpaces { get; }
  }
}
