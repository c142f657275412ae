// Stand-in for the vendor platform's position of an editor's caret: an offset of the editor's document,
// which also reads as its line and column.
using JetBrains.DocumentModel;

namespace JetBrains.TextControl
{
  public readonly struct TextControlPosition
  {
    public TextControlPosition(IDocument document, int offset)
    {
      Document = document;
      Offset = offset;
    }

    public IDocument Document { get; }
    public int Offset { get; }

    public DocOffset ToDocOffset() => new DocOffset(Offset);
    public DocumentCoords ToDocLineColumn() => Document.GetCoordsByOffset(Offset);

    public static implicit operator int(TextControlPosition position) => position.Offset;
    public override string ToString() => Offset.ToString();
  }
}
