// Stand-in for the vendor platform's helpers of documents: the line and column of an offset, from
// the document's text.
using JetBrains.Util.dataStructures.TypedIntrinsics;

namespace JetBrains.DocumentModel
{
  public static class DocumentEx
  {
    /// <summary>The text of a line of the document, without its line break.</summary>
    public static string GetLineText(this IDocument document, JetBrains.Util.dataStructures.TypedIntrinsics.Int32<DocLine> line)
    {
      var lines = document.GetText().Split('\n');
      var index = line.Value;
      return index >= 0 && index < lines.Length ? lines[index].TrimEnd('\r') : "";
    }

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
