// Stand-in for the vendor platform's PerfStatsSummary: formats the figures of a PerfStatCookie as a
// text table.
using System;
using System.Linq;
using System.Text;

namespace JetBrains.Util
{
  public static class PerfStatsSummary
  {
    public static string ItemsPerSecondString(long items, long elapsedMilliseconds) =>
      elapsedMilliseconds <= 0 ? "-" : (items * 1000.0 / elapsedMilliseconds).ToString("0.##");

    public static string ItemsString(long items) => items.ToString();

    /// <summary>The length of the longest label: the cookie's own and the values it yields.</summary>
    public static int LongestLabelLength(PerfStatCookie cookie, Func<PerfStatCookie, string[]> getValues) =>
      Math.Max(cookie.Label?.Length ?? 0, getValues(cookie).Max(x => x?.Length ?? 0));

    /// <summary>
    /// A header line with the keys and one line with the cookie's values, each formatted with the
    /// format (label first); longestLineLength is the longest line written.
    /// </summary>
    public static string PrintPerfStatsTable(PerfStatCookie cookie, string format, string[] keys, Func<PerfStatCookie, string[]> getValues,
      out int longestLineLength)
    {
      var header = string.Format(format, new object[] { "" }.Concat(keys.Cast<object>()).Concat(Enumerable.Repeat((object)"", 3)).Take(4).ToArray());
      var values = getValues(cookie);
      var line = string.Format(format, new object[] { $"{cookie.ElapsedMilliseconds} ms" }.Concat(values).Concat(Enumerable.Repeat((object)"", 3)).Take(4).ToArray());
      longestLineLength = Math.Max(header.TrimEnd().Length, line.TrimEnd().Length);
      return new StringBuilder().AppendLine(header.TrimEnd()).Append(line.TrimEnd()).ToString();
    }
  }
}
