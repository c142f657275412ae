// Stand-in for the vendor platform's RangeMarker: a range of a document, valid while it lies in the
// document's text (the stand-in's document changes tell no offsets, so the range is not moved; its
// greedy edges are kept for the document model that would move it).
using JetBrains.Util;

namespace JetBrains.DocumentModel
{
  public class RangeMarker : IRangeMarker
  {
    private readonly IDocument myDocument;

    public RangeMarker(IDocument document, TextRange range)
    {
      myDocument = document;
      Range = range;
    }

    public bool IsGreedyToLeft { get; set; }
    public bool IsGreedyToRight { get; set; }
    public TextRange Range { get; }
    public bool IsValid => Range.StartOffset >= 0 && Range.EndOffset <= myDocument.GetTextLength();
    public DocumentRange DocumentRange => new DocumentRange(myDocument, Range);
  }
}
