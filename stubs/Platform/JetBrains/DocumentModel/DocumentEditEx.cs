// Stand-in for the vendor platform's edits of a document: text inserted at an offset or put in place
// of a range, and the indent of a line.
using System.Linq;
using JetBrains.Util.dataStructures.TypedIntrinsics;

namespace JetBrains.DocumentModel
{
  public static class DocumentEditEx
  {
    public static void InsertText(this IDocument document, int offset, string text) => document.SetText(document.GetText().Insert(offset, text));

    public static void ReplaceText(this IDocument document, DocumentRange range, string text)
    {
      var old = document.GetText();
      document.SetText(old.Substring(0, range.TextRange.StartOffset) + text + old.Substring(range.TextRange.EndOffset));
    }

    /// <summary>The white space that the line starts with.</summary>
    public static string GetLineIndent(this IDocument document, Int32<DocLine> line) =>
      new string(document.GetLineText(line).TakeWhile(char.IsWhiteSpace).ToArray());
  }
}
