// Stand-in for the vendor platform's IHaveDocumentRangeOccurrence: an occurrence at a range of a line of
// a document: the line's text, the range in it and where the line is.
using JetBrains.DocumentModel;
using JetBrains.Util;

namespace JetBrains.MelbeTra.Feature.Services.Occurrences
{
  public interface IHaveDocumentRangeOccurrence : IOccurrence
  {
    string Line { get; }
    TextRange OccurrenceRange { get; }
    DocumentCoords DocumentCoords { get; }
  }
}
