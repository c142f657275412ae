// Stand-in for the vendor platform's helpers of text ranges: a range of a given document.
using JetBrains.Util;

namespace JetBrains.DocumentModel
{
  public static class TextRangeEx
  {
    public static DocumentRange CreateDocumentRange(this TextRange range, IDocument document) => new DocumentRange(document, range);
  }
}
