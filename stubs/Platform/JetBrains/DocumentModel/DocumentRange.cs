// Stand-in for the vendor platform's DocumentRange: a range of a document's text.
using JetBrains.Util;

namespace JetBrains.DocumentModel
{
  public readonly struct DocumentRange
  {
    public DocumentRange(IDocument document, TextRange textRange)
    {
      Document = document;
      TextRange = textRange;
    }

    public IDocument Document { get; }
    public TextRange TextRange { get; }
    public string GetText() => Document.GetText().Substring(TextRange.StartOffset, TextRange.Length);
    public override string ToString() => $"{Document?.Moniker} {TextRange}";
  }
}
