// Stand-in for the vendor platform's helpers of foldings: whether a range spans lines, and where the line before an offset ends.
using JetBrains.DocumentModel;

namespace JetBrains.MelbeTra.Daemon.CodeFolding
{
  public static class CodeFoldingUtil
  {
    public static bool HasNewLine(this DocumentRange range) => range.IsValid() && range.GetText().IndexOfAny(new[] { '\n', '\r' }) >= 0;

    /// <summary>The offset just after the last line break between the two offsets, or the end offset when there is none.</summary>
    public static int FindLastNewLineOffset(IDocument document, int startOffset, int endOffset)
    {
      var text = document.GetText();
      for (var offset = endOffset - 1; offset >= startOffset; offset--)
        if (text[offset] == '\n') return offset + 1;
      return endOffset;
    }
  }
}
