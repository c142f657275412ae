// Stand-in for the vendor platform's StringUtil: string helpers.
namespace JetBrains.Util
{
  public static class StringUtil
  {
    public static bool IsNullOrWhitespace(this string text) => string.IsNullOrWhiteSpace(text);

    public static bool IsNullOrEmpty(this string text) => string.IsNullOrEmpty(text);

    /// <summary>The items joined with the separator.</summary>
    public static string Join<T>(System.Collections.Generic.IEnumerable<T> items, string separator) => string.Join(separator, items);

    /// <summary>Ordinal, case-sensitive equality.</summary>
    public static bool EqualTo(this string text, string other) => string.Equals(text, other, System.StringComparison.Ordinal);
  }
}
