// Stand-in for the vendor platform's IndentOperationOffset: the place of a formatter's operation: an offset, on which side of it (left 0, right 1), and the operation's order there.
namespace JetBrains.MelbeTra.Psi.Format
{
  public readonly struct IndentOperationOffset
  {
    public IndentOperationOffset(int offset, int orientation, int orderNum) { Offset = offset; Orientation = orientation; OrderNum = orderNum; }
    public int Offset { get; }
    public int Orientation { get; }
    public int OrderNum { get; }
  }
}
