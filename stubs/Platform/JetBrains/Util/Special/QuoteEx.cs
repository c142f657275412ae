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
  }
}
