// Stand-in for MSBuild's internal CanonicalError: recognises a message line in the canonical
// error format that compilers and tools print,
//   origin(line,column): [subcategory] error|warning [code]: text
// where the origin and its location are optional and the location is (line), (line-endLine),
// (line,column), (line,column-endColumn) or (line,column,endLine,endColumn).
using System.Text.RegularExpressions;

namespace Microsoft.Build.Shared
{
  public static class CanonicalError
  {
    private static readonly Regex Format = new Regex(
      @"^\s*(?:(?<origin>[^:(]*?(?::\\[^:(]*?)?)\s*(?:\((?<location>[\d\s,-]*)\))?\s*:)?\s*(?<subcategory>[^:]*?)\s*\b(?<category>error|warning)\b\s*(?<code>[^\s:]*)\s*:(?<text>.*)$",
      RegexOptions.IgnoreCase);

    // Null when the line is not in the canonical format.
    public static Parts Parse(string message)
    {
      var match = Format.Match(message ?? "");
      if (!match.Success) return null;
      var parts = new Parts
      {
        origin = match.Groups["origin"].Value,
        subcategory = match.Groups["subcategory"].Value,
        category = string.Equals(match.Groups["category"].Value, "error", System.StringComparison.OrdinalIgnoreCase) ? Parts.Category.Error : Parts.Category.Warning,
        code = match.Groups["code"].Value,
        text = match.Groups["text"].Value.Trim()
      };
      var numbers = match.Groups["location"].Value.Split(',');
      var first = numbers[0].Split('-');
      parts.line = Number(first[0]);
      parts.endLine = first.Length > 1 ? Number(first[1]) : 0;
      if (numbers.Length > 1)
      {
        var second = numbers[1].Split('-');
        parts.column = Number(second[0]);
        parts.endColumn = second.Length > 1 ? Number(second[1]) : 0;
      }
      if (numbers.Length > 3)
      {
        parts.endLine = Number(numbers[2]);
        parts.endColumn = Number(numbers[3]);
      }
      return parts;
    }

    private static int Number(string text) => int.TryParse(text.Trim(), out var number) ? number : 0;

    public sealed class Parts
    {
      public enum Category
      {
        Warning,
        Error
      }

      public string origin;
      public Category category;
      public string subcategory;
      public string code;
      public string text;
      public int line;
      public int column;
      public int endLine;
      public int endColumn;
    }
  }
}
