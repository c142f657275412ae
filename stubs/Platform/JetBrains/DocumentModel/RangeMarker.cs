// Stand-in for the vendor platform's RangeMarker: a range of a document (the stand-in's marker does not
// move with the document's later edits).
using JetBrains.Util;

namespace JetBrains.DocumentModel
{
  public class RangeMarker
  {
    public RangeMarker(IDocument document, TextRange range)
    {
      Document = document;
      Range = range;
    }

    public IDocument Document { get; }
    public TextRange Range { get; }
  }
}
