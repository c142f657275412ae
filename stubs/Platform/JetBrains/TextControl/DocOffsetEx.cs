// Stand-in for the vendor platform's helpers of editors' offsets: an offset as a document offset, and the text of a document's range.
using JetBrains.DocumentModel;

namespace JetBrains.TextControl
{
  public static class DocOffsetEx
  {
    public static DocOffset ToDocOffset(this int offset) => new DocOffset(offset);
    public static JetBrains.Util.TextRange AsEmptyRange(this DocOffset offset) => new JetBrains.Util.TextRange(offset.Offset);
    public static string GetText(this IDocument document, DocRange range) =>
      document.GetText().Substring(range.StartOffset.Offset, range.EndOffset.Offset - range.StartOffset.Offset);
  }
}
