// Stand-in for the vendor platform's collection helpers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace JetBrains.Util
{
  public static class CollectionUtil
  {
    public static bool IsEmpty<T>(this IEnumerable<T> items) => !items.Any();

    /// <summary>"N items: a, b, c", or without the count.</summary>
    public static string ToStringWithCount<T>(this ICollection<T> items, bool withCount = true) =>
      (withCount ? $"{items.Count} items: " : "") + string.Join(", ", items);

    /// <summary>
    /// The items ordered so that each comes after the item it depends on (null for none); items
    /// keep their order otherwise.
    /// </summary>
    public static IEnumerable<T> TopoSort<T>(this ICollection<T> items, Func<T, T> dependency) where T : class
    {
      var done = new HashSet<T>();
      var result = new List<T>();
      void Visit(T item, HashSet<T> path)
      {
        if (done.Contains(item) || !path.Add(item)) return;
        var before = dependency(item);
        if (before != null) Visit(before, path);
        done.Add(item);
        result.Add(item);
      }
      foreach (var item in items) Visit(item, new HashSet<T>());
      return result;
    }
  }
}
