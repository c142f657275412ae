// Stand-in for the vendor platform's TextLookupRanges: the ranges of a document that a completion
// item's text is inserted into or replaces.
using JetBrains.DocumentModel;

namespace JetBrains.MelbeTra.Feature.Services.CodeCompletion.Infrastructure
{
  public class TextLookupRanges
  {
    public TextLookupRanges(DocumentRange insertRange, DocumentRange replaceRange, bool exactRanges)
    {
      InsertRange = insertRange;
      ReplaceRange = replaceRange;
      ExactRanges = exactRanges;
    }

    public DocumentRange InsertRange { get; }
    public DocumentRange ReplaceRange { get; }
    /// <summary>Whether the ranges are taken as given, not widened to the identifier around them.</summary>
    public bool ExactRanges { get; }
  }
}
