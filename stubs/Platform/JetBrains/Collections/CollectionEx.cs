// Stand-in for the vendor platform's CollectionEx: collection helpers the generated models use.
using System.Collections.Generic;

namespace JetBrains.Collections
{
  public static class CollectionEx
  {
    /// <summary>Adds the entry while the lifetime lasts: it is removed when the lifetime ends.</summary>
    public static void Add<TKey, TValue>(this System.Collections.Generic.IDictionary<TKey, TValue> dictionary, JetBrains.Lifetimes.Lifetime lifetime, TKey key, TValue value) =>
      lifetime.Bracket(() => dictionary.Add(key, value), () => dictionary.Remove(key));

    /// <summary>The value of the key, or the type's default where the dictionary lacks the key.</summary>
    public static TValue GetValueSafe<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key) =>
      dictionary.TryGetValue(key, out var value) ? value : default;

    /// <summary>A hash of the items in order, agreeing with an item-by-item equality.</summary>
    public static int ContentHashCode<T>(this IEnumerable<T> items)
    {
      if (items == null) return 0;
      unchecked
      {
        var hash = 0;
        foreach (var item in items) hash = hash * 31 + (item == null ? 0 : EqualityComparer<T>.Default.GetHashCode(item));
        return hash;
      }
    }
  }
}
