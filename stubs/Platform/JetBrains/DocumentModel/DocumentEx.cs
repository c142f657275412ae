// Stand-in for the vendor platform's helpers of documents: the line and column of an offset, from
// the document's text.
using JetBrains.Util.dataStructures.TypedIntrinsics;

namespace JetBrains.DocumentModel
{
  public static class DocumentEx
  {
    /// <summary>
    /// Whether the document's text is, roughly, that of the file on disk: at least half of its
    /// non-blank lines (compared trimmed) stand in the file. False when there is no such file.
    /// </summary>
    public static bool IsSubsetOfFileApproximately(this IDocument document, string filePath)
    {
      if (!System.IO.File.Exists(filePath)) return false;
      var fileLines = new System.Collections.Generic.HashSet<string>(System.Linq.Enumerable.Select(System.IO.File.ReadAllLines(filePath), line => line.Trim()));
      var lines = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Where(System.Linq.Enumerable.Select(document.GetText().Split('\n'), line => line.Trim()), line => line.Length > 0));
      return System.Linq.Enumerable.Count(lines, fileLines.Contains) * 2 >= lines.Count;
    }

    /// <summary>The range of the whole text of the document.</summary>
    public static DocumentRange GetDocumentRange(this IDocument document) => new DocumentRange(document, new JetBrains.Util.TextRange(0, document.GetTextLength()));

    /// <summary>The range of a line's text, without its line break.</summary>
    public static DocumentRange GetLineDocumentRange(this IDocument document, Int32<DocLine> line) =>
      new DocumentRange(document, new JetBrains.Util.TextRange(document.GetLineStartOffset(line), document.GetLineEndOffsetNoLineBreak(line)));

    /// <summary>The number of lines of the document (one more than its line breaks).</summary>
    public static Int32<DocLine> GetLineCount(this IDocument document) => new Int32<DocLine>(document.GetText().Split('\n').Length);

    /// <summary>The offset where a line starts; the text's length past its last line.</summary>
    public static int GetLineStartOffset(this IDocument document, Int32<DocLine> line)
    {
      var text = document.GetText();
      var offset = 0;
      for (var current = 0; current < line.Value; current++)
      {
        var lineBreak = text.IndexOf('\n', offset);
        if (lineBreak < 0) return text.Length;
        offset = lineBreak + 1;
      }
      return offset;
    }

    /// <summary>The offset where a line's text ends, before its line break.</summary>
    public static int GetLineEndOffsetNoLineBreak(this IDocument document, Int32<DocLine> line) =>
      document.GetLineStartOffset(line) + document.GetLineText(line).Length;

    /// <summary>The length of a line's text, without its line break.</summary>
    public static Int32<DocColumn> GetLineLength(this IDocument document, Int32<DocLine> line) => new Int32<DocColumn>(document.GetLineText(line).Length);

    /// <summary>The text of a line of the document, without its line break.</summary>
    public static string GetLineText(this IDocument document, JetBrains.Util.dataStructures.TypedIntrinsics.Int32<DocLine> line)
    {
      var lines = document.GetText().Split('\n');
      var index = line.Value;
      return index >= 0 && index < lines.Length ? lines[index].TrimEnd('\r') : "";
    }

    public static int GetOffsetByCoords(this IDocument document, DocumentCoords coords) =>
      document.GetLineStartOffset(coords.Line) + coords.Column.Value;

    public static DocumentCoords GetCoordsByOffset(this IDocument document, JetBrains.TextControl.DocOffset offset) => document.GetCoordsByOffset(offset.Offset);

    public static DocumentCoords GetCoordsByOffset(this IDocument document, int offset)
    {
      var text = document.GetText();
      int line = 0, lineStart = 0;
      for (var i = 0; i < offset && i < text.Length; i++)
        if (text[i] == '\n')
        {
          line++;
          lineStart = i + 1;
        }
      return new DocumentCoords(new Int32<DocLine>(line), new Int32<DocColumn>(offset - lineStart));
    }
  }
}
