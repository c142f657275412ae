// Stand-in for the vendor platform's string helpers: the part of a string before or after the last
// occurrence of a separator (the whole string before, and nothing after, when there is none).
namespace JetBrains.Util.Extension
{
  public static class StringEx
  {
    public static string SubstringBeforeLast(this string text, string separator)
    {
      var index = text.LastIndexOf(separator, System.StringComparison.Ordinal);
      return index < 0 ? text : text.Substring(0, index);
    }

    /// <summary>The text without the ending, where it ends with it (the whole text otherwise).</summary>
    public static string RemoveEnd(this string text, string ending) =>
      text.EndsWith(ending, System.StringComparison.Ordinal) ? text.Substring(0, text.Length - ending.Length) : text;

    public static string SubstringAfterLast(this string text, string separator)
    {
      var index = text.LastIndexOf(separator, System.StringComparison.Ordinal);
      return index < 0 ? "" : text.Substring(index + separator.Length);
    }
  }
}
