// Stand-in for the vendor platform's CollectionUtil: collection helpers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace JetBrains.Util
{
  public static class CollectionUtil
  {
    public static bool IsEmpty<T>(this IEnumerable<T> source) => source == null || !source.Any();

    /// <summary>The items appended to a text one after another by the appender, with the separator between them.</summary>
    public static string AggregateString<T>(this IEnumerable<T> source, string separator, Func<System.Text.StringBuilder, T, System.Text.StringBuilder> appender)
    {
      var builder = new System.Text.StringBuilder();
      foreach (var item in source)
      {
        if (builder.Length > 0) builder.Append(separator);
        appender(builder, item);
      }
      return builder.ToString();
    }

    /// <summary>The selected values that are not null.</summary>
    public static IEnumerable<TResult> SelectNotNull<T, TResult>(this IEnumerable<T> source, Func<T, TResult> selector) where TResult : class =>
      source.Select(selector).Where(item => item != null);

    /// <summary>The count of the items and, after it, the items; withDots cuts the list after ten with "...".</summary>
    public static string ToStringWithCount<T>(this IEnumerable<T> source, bool withDots = false)
    {
      var items = source.ToList();
      var shown = withDots && items.Count > 10 ? items.Take(10).Select(i => i?.ToString()).Append("...") : items.Select(i => i?.ToString());
      return items.Count == 0 ? "0 items" : $"{items.Count} items: {string.Join(", ", shown)}";
    }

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
