// Stand-in for the vendor platform's CollectionUtil: collection helpers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace JetBrains.Util
{
  public static class CollectionUtil
  {
    /// <summary>The sequence as a collection, itself where it is one.</summary>
    public static ICollection<T> AsCollection<T>(this IEnumerable<T> items) => items as ICollection<T> ?? new List<T>(items);

    /// <summary>The first item that the predicate accepts, null where there is none.</summary>
    public static T? FirstOrNull<T>(this IEnumerable<T> source, Func<T, bool> predicate) where T : struct
    {
      foreach (var item in source)
        if (predicate(item)) return item;
      return null;
    }

    /// <summary>The top of the stack, the default value where the stack is empty.</summary>
    public static T TryPeek<T>(Stack<T> stack) => stack.Count > 0 ? stack.Peek() : default;

    /// <summary>The items in a new list, ordered by the comparison.</summary>
    public static List<T> Sort<T>(this IEnumerable<T> source, Comparison<T> comparison)
    {
      var list = source.ToList();
      list.Sort(comparison);
      return list;
    }

    /// <summary>The items of the list from the last to the first.</summary>
    public static IEnumerable<T> Reverse<T>(IList<T> list)
    {
      for (var i = list.Count - 1; i >= 0; i--)
        yield return list[i];
    }

    /// <summary>The collection as a plain sequence.</summary>
    public static IEnumerable<T> ToEnumerable<T>(this ICollection<T> source) => source;

    /// <summary>The sequence as a list: itself when it is one, else a copy.</summary>
    public static List<T> AsList<T>(this IEnumerable<T> source) => source as List<T> ?? source.ToList();

    /// <summary>The value of the key, or default when the dictionary has none.</summary>
    public static TValue ValueOrDefault<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key) =>
      dictionary.TryGetValue(key, out var value) ? value : default;
    /// <summary>The root and all nodes below it, depth first; a node whose children are null is a leaf.</summary>
    public static IEnumerable<T> TraverseTree<T>(this T root, Func<T, IEnumerable<T>> children)
    {
      yield return root;
      foreach (var child in children(root) ?? Enumerable.Empty<T>())
        foreach (var node in child.TraverseTree(children))
          yield return node;
    }

    /// <summary>The only item, or the first of several (which is logged as an error); the default of none.</summary>
    public static T SingleOrFirstOrDefaultErr<T>(this IEnumerable<T> items)
    {
      var list = items.Take(2).ToList();
      if (list.Count > 1) Logging.Logger.GetLogger(typeof(CollectionUtil)).Error($"One item expected, several found; the first is taken: {list[0]}");
      return list.FirstOrDefault();
    }

    /// <summary>The index of the first item that matches, or -1.</summary>
    public static int IndexWhere<T>(this IList<T> list, Func<T, bool> predicate)
    {
      for (var i = 0; i < list.Count; i++)
        if (predicate(list[i])) return i;
      return -1;
    }

    /// <summary>The items as an array (the sequence itself where it is one).</summary>
    public static T[] AsArray<T>(this IEnumerable<T> items) => items as T[] ?? items.ToArray();

    /// <summary>The items' texts.</summary>
    public static string[] ToStringArray<T>(this IEnumerable<T> items) => items.Select(item => item.ToString()).ToArray();

    /// <summary>Adds the items to the collection, in their order.</summary>
    public static void AddAll<T>(this ICollection<T> collection, IEnumerable<T> items)
    {
      foreach (var item in items) collection.Add(item);
    }

    public static void AddItems<T>(this ICollection<T> collection, params T[] items)
    {
      foreach (var item in items) collection.Add(item);
    }

    /// <summary>The items of the list from the start index on.</summary>
    public static JetHashSet<T> ToJetHashSet<T>(this IEnumerable<T> source) => new(source);

    /// <summary>The items of each sequence, one sequence after the other.</summary>
    public static IEnumerable<T> EnumerateAll<T>(params IEnumerable<T>[] sequences) => sequences.SelectMany(sequence => sequence);

    /// <summary>The items' texts joined by the separator.</summary>
    public static string Join<T>(this IEnumerable<T> source, string separator) => string.Join(separator, source);

    public static IEnumerable<T> Slice<T>(this IList<T> list, int start) => list.Skip(start);

    /// <summary>The items, none for null.</summary>
    public static IEnumerable<T> EmptyIfNull<T>(this IEnumerable<T> source) => source ?? Enumerable.Empty<T>();

    /// <summary>The items as a read-only list (the collection itself where it is one).</summary>
    public static IReadOnlyList<T> AsIReadOnlyList<T>(this IEnumerable<T> source) => source as IReadOnlyList<T> ?? source.ToList();
    /// <summary>Adds the item, and removes it when the lifetime ends.</summary>
    public static void Add<T>(this ICollection<T> collection, JetBrains.Lifetimes.Lifetime lifetime, T item)
    {
      lifetime.Bracket(() => collection.Add(item), () => collection.Remove(item));
    }

    /// <summary>The only item of the sequence, or default when it has none or more than one.</summary>
    public static T SingleItem<T>(this IEnumerable<T> source)
    {
      using var items = source.GetEnumerator();
      if (!items.MoveNext()) return default;
      var item = items.Current;
      return items.MoveNext() ? default : item;
    }

    /// <summary>The only item that matches, or default when none or more than one does.</summary>
    /// <summary>The only item, else the given value (for none or several).</summary>
    public static T SingleItem<T>(this IEnumerable<T> source, T defaultValue)
    {
      var items = source.Take(2).ToList();
      return items.Count == 1 ? items[0] : defaultValue;
    }

    public static T SingleItem<T>(this IEnumerable<T> source, Func<T, bool> predicate) => source.Where(predicate).SingleItem();

    public static bool IsEmpty<T>(this IEnumerable<T> source) => source == null || !source.Any();

    public static bool IsNotEmpty<T>(this IEnumerable<T> source) => !source.IsEmpty();

    /// <summary>The value of the key, or the default given where the dictionary lacks the key.</summary>
    public static TValue GetValueSafe<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue defaultValue) =>
      dictionary.TryGetValue(key, out var value) ? value : defaultValue;

    /// <summary>Whether the sequence has an item (false for null).</summary>
    public static bool Any<T>(IEnumerable<T> source) => source != null && Enumerable.Any(source);

    /// <summary>A new array of each element converted.</summary>
    public static TResult[] Convert<T, TResult>(this T[] array, Func<T, TResult> convert) => Array.ConvertAll(array, item => convert(item));

    /// <summary>Removes the list's last item and returns it.</summary>
    public static T Pop<T>(this IList<T> list)
    {
      var item = list[list.Count - 1];
      list.RemoveAt(list.Count - 1);
      return item;
    }

    public static List<TResult> ToList<T, TResult>(this IEnumerable<T> source, Func<T, TResult> selector) => source.Select(selector).ToList();

    public static IEnumerable<T> WhereNotNull<T>(this IEnumerable<T> source) where T : class => source.Where(item => item != null);

    public static IEnumerable<T?> WhereNotNull<T>(this IEnumerable<T?> source) where T : struct => source.Where(item => item.HasValue);

    public static IEnumerable<T> Concat<T>(this IEnumerable<T> source, T item) => source.Append(item);

    /// <summary>The items but those equal to the one given.</summary>
    public static IEnumerable<T> Except<T>(this IEnumerable<T> source, T item) => source.Where(element => !Equals(element, item));

    /// <summary>The count of the items and, after it, the items; withDots cuts the list after ten with "...".</summary>
    public static string ToStringWithCount<T>(this IEnumerable<T> source, bool withDots = false)
    {
      var items = source.ToList();
      var shown = withDots && items.Count > 10 ? items.Take(10).Select(i => i?.ToString()).Append("...") : items.Select(i => i?.ToString());
      return items.Count == 0 ? "0 items" : $"{items.Count} items: {string.Join(", ", shown)}";
    }

    /// <summary>The items in an order where an item comes before those the comparer puts after it (null: no order between the two).</summary>
    public static List<T> TopoSort<T>(this IEnumerable<T> items, Func<T, T, int?> comparer)
    {
      var left = items.ToList();
      var sorted = new List<T>();
      while (left.Count > 0)
      {
        var first = left.First(a => left.All(b => ReferenceEquals(a, b) || !(comparer(a, b) > 0)));
        sorted.Add(first);
        left.Remove(first);
      }
      return sorted;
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

    public static bool IsNullOrEmpty<T>(this IEnumerable<T> source) => source == null || !source.Any();

    /// <summary>Whether the sequence has exactly one item.</summary>
    public static bool IsSingle<T>(this IEnumerable<T> source) => source.Take(2).Count() == 1;

    /// <summary>Whether the sequence has more than one item.</summary>
    public static bool HasMultiple<T>(this IEnumerable<T> source) => source.Take(2).Count() == 2;

    /// <summary>The items in their natural order.</summary>
    public static IOrderedEnumerable<T> OrderBy<T>(this IEnumerable<T> source) => source.OrderBy(x => x);

    /// <summary>Removes each of the items from the collection.</summary>
    public static void RemoveRange<T>(this ICollection<T> collection, IEnumerable<T> items)
    {
      foreach (var item in items.ToList())
        collection.Remove(item);
    }

    /// <summary>The key's value, or the default when the dictionary has none.</summary>
    public static TValue TryGetValue<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key) =>
      dictionary.TryGetValue(key, out var value) ? value : default;

    /// <summary>The items as a set.</summary>
    /// <summary>The values, each in quotes where it has a blank, in braces.</summary>
    public static string QuoteSetIfNeeded<T>(this IEnumerable<T> values) =>
      "{" + string.Join(", ", values.Select(v => v?.ToString() ?? "<null>").Select(t => t.Contains(' ') ? "\"" + t + "\"" : t)) + "}";

    /// <summary>Adds the items; gives the collection back.</summary>
    public static TCollection AddRangeFluent<TCollection, T>(this TCollection collection, IEnumerable<T> items) where TCollection : ICollection<T>
    {
      foreach (var item in items) collection.Add(item);
      return collection;
    }

    /// <summary>The single item; where there are none or several, the error is logged and the first (or default) comes back.</summary>
    public static T SingleOrFirstErr<T>(this IEnumerable<T> source, string message)
    {
      var items = source.Take(2).ToList();
      if (items.Count != 1) JetBrains.Util.Logging.Logger.GetLogger(typeof(CollectionUtil)).Error($"{message} Found {(items.Count == 0 ? "none" : "several")}.");
      return items.FirstOrDefault();
    }

    public static ISet<T> AsSet<T>(this IEnumerable<T> source) => source as ISet<T> ?? new HashSet<T>(source);

    public static bool Remove<TKey, TValue>(this System.Collections.Concurrent.ConcurrentDictionary<TKey, TValue> dictionary, TKey key, out TValue value) =>
      dictionary.TryRemove(key, out value);

    /// <summary>The key's value, or the given default when the dictionary has none.</summary>
    public static TValue TryGetValue<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue defaultValue) =>
      dictionary.TryGetValue(key, out var value) ? value : defaultValue;

    /// <summary>The items' texts joined with the separator.</summary>
    public static string AggregateString<T>(this IEnumerable<T> source, string separator = ", ") => string.Join(separator, source);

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
    public static IEnumerable<TResult> SelectNotNull<T, TResult>(this IEnumerable<T> source, Func<T, TResult?> selector) where TResult : struct =>
      source.Select(selector).Where(value => value.HasValue).Select(value => value.Value);

    public static IEnumerable<TResult> SelectNotNull<T, TResult>(this IEnumerable<T> source, Func<T, TResult> selector) where TResult : class =>
      source.Select(selector).Where(item => item != null);

    public static IReadOnlyList<T> ToIReadOnlyList<T>(this IEnumerable<T> source) => source.ToList();

    public static IList<T> ToIList<T>(this IEnumerable<T> source) => source.ToList();

    /// <summary>Adds the items to the set.</summary>
    public static void AddRange<T>(this ISet<T> set, IEnumerable<T> items)
    {
      foreach (var item in items)
        set.Add(item);
    }

    /// <summary>Adds the items to the collection.</summary>
    public static void AddRange<TCollection, T>(this TCollection collection, IEnumerable<T> items) where TCollection : ICollection<T>
    {
      foreach (var item in items.ToList())
        collection.Add(item);
    }

    /// <summary>The item whose key is greatest and not below the given least key; the default of T when there is none.</summary>
    public static T TakeMax<T, TKey>(this IEnumerable<T> source, Func<T, TKey> selector, TKey leastKey) where TKey : IComparable
    {
      var result = default(T);
      var best = leastKey;
      foreach (var item in source)
      {
        var key = selector(item);
        if (key != null && key.CompareTo(best) >= 0)
        {
          result = item;
          best = key;
        }
      }
      return result;
    }

    /// <summary>The item whose key is least; the default of T when there is none.</summary>
    public static T TakeMin<T, TKey>(this IEnumerable<T> source, Func<T, TKey> selector) where TKey : IComparable
    {
      var result = default(T);
      var found = false;
      var best = default(TKey);
      foreach (var item in source)
      {
        var key = selector(item);
        if (!found || key.CompareTo(best) < 0)
        {
          result = item;
          best = key;
          found = true;
        }
      }
      return result;
    }

    public static void Deconstruct<TKey, T>(this IGrouping<TKey, T> grouping, out TKey key, out IEnumerable<T> items)
    {
      key = grouping.Key;
      items = grouping;
    }

    /// <summary>The first item that is not null; null when there is none.</summary>
    public static T FirstNotNull<T>(this IEnumerable<T> source) where T : class => source.FirstOrDefault(item => item != null);
  }
}
