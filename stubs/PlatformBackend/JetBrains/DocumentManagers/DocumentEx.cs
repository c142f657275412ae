// Stand-in for the vendor platform's document helpers: the path of a document's file, empty for a
// document of no file.
using JetBrains.DocumentModel;
using JetBrains.Util;

namespace JetBrains.DocumentManagers
{
  public static class DocumentEx
  {
    /// <summary>The offset of a line and column of the document; -1 where the document has no such place.</summary>
    public static DocumentOffset GetDocumentOffsetByCoords(this IDocument document, DocumentCoords coords) =>
      coords.Line.Value < 0 || coords.Line.Value >= document.GetLineCount().Value || coords.Column.Value < 0 || coords.Column.Value > document.GetLineLength(coords.Line).Value
        ? new DocumentOffset(document, -1)
        : new DocumentOffset(document, document.GetOffsetByCoords(coords));

    /// <summary>The text of a range of the document.</summary>
    public static string GetText(this IDocument document, TextRange range) => document.GetText().Substring(range.StartOffset, range.Length);

    public static VirtualFileSystemPath TryGetFilePath(this IDocument document) =>
      VirtualFileSystemPath.TryParse(document.Moniker, InteractionContext.SolutionContext);
  }
}
