// Stand-in for the vendor platform's lifetime-bound collection helpers.
using System.Collections.Generic;

namespace JetBrains.Lifetimes
{
  public static class LifetimedCollectionEx
  {
    /// <summary>Adds the item for as long as the lifetime lasts.</summary>
    public static void AddLifetimed<T>(this ICollection<T> collection, Lifetime lifetime, T item) =>
      lifetime.Bracket(() => collection.Add(item), () => collection.Remove(item));

    /// <summary>Adds the entry while the lifetime lasts: it is removed when the lifetime ends.</summary>
    public static void Add<TKey, TValue>(this JetBrains.Collections.Viewable.IViewableMap<TKey, TValue> map, Lifetime lifetime, TKey key, TValue value) =>
      lifetime.Bracket(() => map.Add(key, value), () => map.Remove(key));
  }
}
