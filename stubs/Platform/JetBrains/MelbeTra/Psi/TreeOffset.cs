// Stand-in for the vendor platform's TreeOffset: an offset in a file's syntax tree text.
namespace JetBrains.MelbeTra.Psi
{
  public readonly struct TreeOffset
  {
    public TreeOffset(int offset) { Offset = offset; }

    public int Offset { get; }
  }
}
