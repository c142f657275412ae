// Stand-in for the vendor platform's string extensions.
using System;

namespace JetBrains.Util.Extension
{
  public static class StringExtensions
  {
    /// <summary>The text without the prefix, when it starts with it.</summary>
    public static string RemoveStart(this string text, string prefix) =>
      text.StartsWith(prefix, StringComparison.Ordinal) ? text.Substring(prefix.Length) : text;

    /// <summary>The text after the first occurrence of the separator, or empty when there is none.</summary>
    public static string SubstringAfter(this string text, string separator)
    {
      var index = text.IndexOf(separator, StringComparison.Ordinal);
      return index < 0 ? string.Empty : text.Substring(index + separator.Length);
    }

    /// <summary>The text before the first occurrence of the separator, or the whole text when there is none.</summary>
    public static string SubstringBefore(this string text, string separator)
    {
      var index = text.IndexOf(separator, StringComparison.Ordinal);
      return index < 0 ? text : text.Substring(0, index);
    }
  }
}
