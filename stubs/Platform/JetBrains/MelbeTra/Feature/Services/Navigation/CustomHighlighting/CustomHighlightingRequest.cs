// Stand-in for the vendor platform's CustomHighlightingRequest: the ranges of a document to highlight (usages of an element).
using JetBrains.DocumentModel;
using JetBrains.Util;
using System.Collections.Generic;

namespace JetBrains.MelbeTra.Feature.Services.Navigation.CustomHighlighting
{
  public sealed class CustomHighlightingRequest
  {
    public CustomHighlightingRequest(IDocument document, IReadOnlyList<CustomHighlightingEntry> entries)
    {
      Document = document;
      Entries = entries;
    }

    public IDocument Document { get; }
    public IReadOnlyList<CustomHighlightingEntry> Entries { get; }
  }

  public sealed class CustomHighlightingEntry
  {
    public CustomHighlightingEntry(TextRange textRange, CustomHighlightingKind kind)
    {
      TextRange = textRange;
      Kind = kind;
    }

    public TextRange TextRange { get; }
    public CustomHighlightingKind Kind { get; }
  }
}
