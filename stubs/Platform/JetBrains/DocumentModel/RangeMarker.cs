// Stand-in for the vendor platform's RangeMarker: a range of a document, valid while it lies in the
// document's text (the stand-in's document changes tell no offsets, so the range is not moved; its
// greedy edges are kept for the document model that would move it).
using JetBrains.Util;

namespace JetBrains.DocumentModel
{
  public class RangeMarker : IRangeMarker
  {
    public RangeMarker(IDocument document, TextRange range)
    {
      Document = document;
      Range = range;
    }

    public IDocument Document { get; }
    public bool IsGreedyToLeft { get; set; }
    public bool IsGreedyToRight { get; set; }
    public TextRange Range { get; }
    public bool IsValid => Range.StartOffset >= 0 && Range.EndOffset <= Document.GetTextLength();
    public DocumentRange DocumentRange => new DocumentRange(Document, Range);
  }
}
