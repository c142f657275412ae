// Stand-in for the vendor platform's string helpers of JetBrains.Util: a format filled in with the
// invariant culture, a suffix trimmed.
using System.Globalization;

namespace JetBrains.Util
{
  public static class StringEx
  {
    public static bool EndsWithNewLine(this string text) => text.EndsWith('\n') || text.EndsWith('\r');

    /// <summary>The text without the suffix at its end, where it ends with it.</summary>
    public static string TrimFromEnd(this string text, string suffix, System.StringComparison comparison) =>
      text.EndsWith(suffix, comparison) ? text.Substring(0, text.Length - suffix.Length) : text;

    /// <summary>Whether the texts are equal ignoring case (ordinal); either may be null.</summary>
    public static bool EqualsOrdinalIgnoreCase(this string text, string other) => string.Equals(text, other, System.StringComparison.OrdinalIgnoreCase);

    public static string FormatEx(this string format, params object[] args) => string.Format(CultureInfo.InvariantCulture, format, args);
  }
}
