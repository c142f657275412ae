// Stand-in for the vendor platform's general helpers.
using System.Collections.Generic;
using System.Linq;

namespace JetBrains.Util.Special
{
  public static class GeneralUtil
  {
    /// <summary>The items joined by ", ", each one that holds a space in double quotes; "null" for no list.</summary>
    public static string QuoteListIfNeeded<T>(this IEnumerable<T> items) =>
      items == null ? "null" : string.Join(", ", items.Select(x => x?.ToString() ?? "null").Select(x => x.Contains(' ') ? $"\"{x}\"" : x));
  }
}
