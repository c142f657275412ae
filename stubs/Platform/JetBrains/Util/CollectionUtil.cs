// Stand-in for the vendor platform's CollectionUtil: collection helpers.
using System.Collections.Generic;
using System.Linq;

namespace JetBrains.Util
{
  public static class CollectionUtil
  {
    public static bool IsEmpty<T>(this IEnumerable<T> source) => source == null || !source.Any();

    /// <summary>The count of the items and, after it, the items; withDots cuts the list after ten with "...".</summary>
    public static string ToStringWithCount<T>(this IEnumerable<T> source, bool withDots = false)
    {
      var items = source.ToList();
      var shown = withDots && items.Count > 10 ? items.Take(10).Select(i => i?.ToString()).Append("...") : items.Select(i => i?.ToString());
      return items.Count == 0 ? "0 items" : $"{items.Count} items: {string.Join(", ", shown)}";
    }
  }
}
