// Stand-in for the vendor platform's DocumentCoords: a line and a column of a document, from zero.
using JetBrains.Util.dataStructures.TypedIntrinsics;

namespace JetBrains.DocumentModel
{
  public readonly struct DocumentCoords
  {
    public DocumentCoords(int line, int column) : this(new Int32<DocLine>(line), new Int32<DocColumn>(column)) { }

    public DocumentCoords(Int32<DocLine> line, Int32<DocColumn> column)
    {
      Line = line;
      Column = column;
    }

    public Int32<DocLine> Line { get; }
    public Int32<DocColumn> Column { get; }
    public override string ToString() => $"({Line}, {Column})";
  }
}
