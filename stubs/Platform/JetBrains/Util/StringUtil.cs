// Stand-in for the vendor platform's string helpers.
using System.Text.RegularExpressions;

namespace JetBrains.Util
{
  public static class StringUtil
  {
    public static bool IsNullOrWhitespace(string text) => string.IsNullOrWhiteSpace(text);

    /// <summary>Every line break (CR LF, CR or LF) replaced by the given one.</summary>
    public static string ReplaceNewLines(this string text, string newLine) =>
      text == null ? null : Regex.Replace(text, "\r\n|\r|\n", newLine);
  }
}
