// Stand-in for the vendor platform's CollectionUtil: collection helpers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace JetBrains.Util
{
  public static class CollectionUtil
  {
    public static bool IsEmpty<T>(this IEnumerable<T> source) => source == null || !source.Any();

    public static bool IsNullOrEmpty<T>(this IEnumerable<T> source) => source == null || !source.Any();

    /// <summary>Whether the sequence has exactly one item.</summary>
    public static bool IsSingle<T>(this IEnumerable<T> source) => source.Take(2).Count() == 1;

    /// <summary>The sequence with the item appended.</summary>
    public static IEnumerable<T> Concat<T>(this IEnumerable<T> source, T item) => Enumerable.Concat(source, new[] { item });

    /// <summary>Removes each of the items from the collection.</summary>
    public static void RemoveRange<T>(this ICollection<T> collection, IEnumerable<T> items)
    {
      foreach (var item in items.ToList())
        collection.Remove(item);
    }

    /// <summary>The key's value, or the default when the dictionary has none.</summary>
    public static TValue TryGetValue<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key) =>
      dictionary.TryGetValue(key, out var value) ? value : default;

    /// <summary>The items' texts joined with the separator.</summary>
    public static string AggregateString<T>(this IEnumerable<T> source, string separator) => string.Join(separator, source);

    /// <summary>Adds the items to the collection.</summary>
    public static void AddRange<T>(this ICollection<T> collection, IEnumerable<T> items)
    {
      foreach (var item in items)
        collection.Add(item);
    }

    /// <summary>The items that are not null.</summary>
    public static IEnumerable<T> WhereNotNull<T>(this IEnumerable<T> source) where T : class => source.Where(item => item != null);

    /// <summary>The selected values that are not null.</summary>
    public static IEnumerable<TResult> SelectNotNull<T, TResult>(this IEnumerable<T> source, Func<T, TResult> selector) where TResult : class =>
      source.Select(selector).Where(item => item != null);

    public static IReadOnlyList<T> ToIReadOnlyList<T>(this IEnumerable<T> source) => source.ToList();
  }
}
