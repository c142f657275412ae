// Stand-in for the vendor platform's making of a range marker of a document's range.
namespace JetBrains.DocumentModel
{
  public static class RangeMarkerEx
  {
    public static IRangeMarker CreateRangeMarker(this DocumentRange range) => new RangeMarker(range.Document, range.TextRange);
  }
}
