// Stand-in for the vendor platform's LineEndings: the line breaks of a text: which one it uses, and
// the text with each of its line breaks made the one given.
using System.Text.RegularExpressions;
using JetBrains.Text;

namespace JetBrains.Util.Text
{
  public static class LineEndings
  {
    /// <summary>The line break that the text uses first; LF for a text of one line.</summary>
    public static LineEnding Detect(string text)
    {
      var index = text.IndexOfAny(new[] { '\r', '\n' });
      if (index < 0 || text[index] == '\n') return LineEnding.LF;
      return index + 1 < text.Length && text[index + 1] == '\n' ? LineEnding.CRLF : LineEnding.CR;
    }

    public static string UnifyLineSeparators(IBuffer buffer, LineEnding lineEnding) =>
      Regex.Replace(buffer.GetText(), "\r\n|\r|\n", lineEnding switch { LineEnding.CRLF => "\r\n", LineEnding.CR => "\r", _ => "\n" });
  }
}
