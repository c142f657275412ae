// Stand-in for the vendor platform's StringUtil: string helpers.
using System.Linq;

namespace JetBrains.Util
{
  public static class StringUtil
  {
    /// <summary>The text as a title: its first letter upper-case.</summary>
    public static string MakeTitle(string text) => string.IsNullOrEmpty(text) ? text : char.ToUpperInvariant(text[0]) + text.Substring(1);

    /// <summary>The text's lines (split at any kind of line break).</summary>
    public static string[] SplitByNewLine(this string text) => text.Split(new[] { "\r\n", "\n", "\r" }, System.StringSplitOptions.None);
    /// <summary>The lines of the text, at most the count given (the last holding the rest).</summary>
    public static string[] SplitByNewLine(this string text, int count, System.StringSplitOptions options = System.StringSplitOptions.None) =>
      text.Split(new[] { "\r\n", "\n", "\r" }, count, options);
    /// <summary>The text without the prefix, where it starts with it.</summary>
    public static string TrimFromStart(this string text, string prefix) => text.StartsWith(prefix, System.StringComparison.Ordinal) ? text.Substring(prefix.Length) : text;
    public static string TrimFromStart(this string text, string prefix, System.StringComparison comparison) => text.StartsWith(prefix, comparison) ? text.Substring(prefix.Length) : text;
    public static bool IsWhitespace(string text) => text.Trim().Length == 0;

    /// <summary>The bytes in hexadecimal, two lower-case digits each.</summary>
    public static string ToHexString(this byte[] bytes) => System.Convert.ToHexStringLower(bytes);

    /// <summary>Whether the text is null or empty.</summary>
    public static bool IsEmpty(this string text) => string.IsNullOrEmpty(text);

    /// <summary>The text with its first letter in lower case.</summary>
    public static string Decapitalize(this string text) => string.IsNullOrEmpty(text) ? text : char.ToLowerInvariant(text[0]) + text.Substring(1);

    /// <summary>The words of the text: its parts between white space and punctuation.</summary>
    public static string[] SplitByWords(this string text) =>
      System.Text.RegularExpressions.Regex.Split(text, @"[^\p{L}\p{Nd}_]+").Where(w => w.Length > 0).ToArray();

    /// <summary>Whether the character is a letter or a digit (fast for ASCII).</summary>
    public static bool IsLetterOrDigitFast(this char c) =>
      c < 128 ? (c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') : char.IsLetterOrDigit(c);

    /// <summary>The characters that break a line.</summary>
    public const string NEW_LINE_CHARACTERS = "\r\n\u0085\u2028\u2029";

    public static bool IsNullOrWhitespace(this string text) => string.IsNullOrWhiteSpace(text);

    public static string FormatWith(this string format, params object[] args) => string.Format(format, args);

    public static bool IsNullOrEmpty(this string text) => string.IsNullOrEmpty(text);

    public static bool IsNotEmpty(this string text) => !string.IsNullOrEmpty(text);

    public static bool EqIgnoreCase(this string text, string other) => string.Equals(text, other, System.StringComparison.OrdinalIgnoreCase);

    /// <summary>The text without the double quotes around it, where it has them.</summary>
    public static string RemoveQuotes(this string text) =>
      text != null && text.Length >= 2 && text[0] == '"' && text[text.Length - 1] == '"' ? text.Substring(1, text.Length - 2) : text;

    /// <summary>The text with its first letter in upper case.</summary>
    /// <summary>The text as an identifier: each character that cannot stand in one becomes an underscore.</summary>
    public static string ConvertToId(this string text)
    {
      var chars = text.ToCharArray();
      for (var i = 0; i < chars.Length; i++)
        if (!char.IsLetterOrDigit(chars[i]) && chars[i] != '_') chars[i] = '_';
      return new string(chars);
    }

    public static string Capitalize(this string text) => string.IsNullOrEmpty(text) ? text : char.ToUpperInvariant(text[0]) + text.Substring(1);

    /// <summary>"true" or "false" in any case as a bool; anything else, or null, as null.</summary>
    public static bool? ToBool(this string value) => bool.TryParse(value?.Trim(), out var result) ? result : null;

    public static string AggregateString(this System.Collections.Generic.IEnumerable<string> items, string separator) => string.Join(separator, items);

    /// <summary>The text that the function builds, item after item.</summary>
    public static string AggregateString<T>(this System.Collections.Generic.IEnumerable<T> items, System.Func<System.Text.StringBuilder, T, System.Text.StringBuilder> append)
    {
      var builder = new System.Text.StringBuilder();
      foreach (var item in items) builder = append(builder, item);
      return builder.ToString();
    }

    public static FileSystemPath ToFileSystemPath(this string path) => FileSystemPath.TryParse(path);
    public static FileSystemPath ToFileSystemPathNoCache(this string path) => FileSystemPath.TryParse(path);

    /// <summary>Every line break (CR LF, CR or LF) replaced by the given one.</summary>
    public static string ReplaceNewLines(this string text, string newLine) =>
      text == null ? null : System.Text.RegularExpressions.Regex.Replace(text, "\r\n|\r|\n", newLine);

    /// <summary>The items joined with the separator.</summary>
    public static string Join<T>(System.Collections.Generic.IEnumerable<T> items, string separator) => string.Join(separator, items);

    /// <summary>Ordinal, case-sensitive equality.</summary>
    public static bool EqualTo(this string text, string other) => string.Equals(text, other, System.StringComparison.Ordinal);
  }
}
