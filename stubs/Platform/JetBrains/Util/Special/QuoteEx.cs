// Stand-in for the vendor platform's quoting of values in messages: the value's text, in quotes
// where it has a blank.
using System.Collections.Generic;
using System.Linq;

namespace JetBrains.Util.Special
{
  public static class QuoteEx
  {
    public static string QuoteIfNeeded<T>(this T value)
    {
      var text = value?.ToString() ?? "<null>";
      return text.Contains(' ') ? "\"" + text + "\"" : text;
    }

    /// <summary>The values, each quoted where needed, in braces.</summary>
    public static string QuoteSetIfNeeded<T>(this IEnumerable<T> values) => "{" + string.Join(", ", values.Select(v => v.QuoteIfNeeded())) + "}";
  }
}
