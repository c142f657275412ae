// Stand-in for the vendor platform's string helpers of JetBrains.Util: a format filled in with the
// invariant culture.
using System.Globalization;

namespace JetBrains.Util
{
  public static class StringEx
  {
    public static bool EndsWithNewLine(this string text) => text.EndsWith('\n') || text.EndsWith('\r');

    public static string FormatEx(this string format, params object[] args) => string.Format(CultureInfo.InvariantCulture, format, args);
  }
}
