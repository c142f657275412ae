// Stand-in for the vendor platform's extension methods of viewable collections: entries that stay
// while a lifetime lasts.
using JetBrains.Lifetimes;

namespace JetBrains.Collections.Viewable
{
  public static class ViewableCollectionsEx
  {
    /// <summary>Puts the value under the key until the lifetime ends.</summary>
    public static void Add<TKey, TValue>(this IViewableMap<TKey, TValue> map, Lifetime lifetime, TKey key, TValue value) =>
      lifetime.Bracket(() => map[key] = value, () => map.Remove(key));

    /// <summary>Adds the item until the lifetime ends.</summary>
    public static void Add<T>(this IViewableSet<T> set, Lifetime lifetime, T item) =>
      lifetime.Bracket(() => set.Add(item), () => set.Remove(item));
  }
}
