// Stand-in for the vendor platform's text range of an occurrence in a line of a document: the range in
// its document where it keeps one, else its range in the line.
using JetBrains.Util;

namespace JetBrains.MelbeTra.Feature.Services.Occurrences
{
  public static class DocumentRangeOccurrenceEx
  {
    public static TextRange GetTextRange(this IHaveDocumentRangeOccurrence occurrence) =>
      occurrence is RangeOccurrence rangeOccurrence ? rangeOccurrence.Range.TextRange : occurrence.OccurrenceRange;
  }
}
