// Stand-in for the vendor platform's lifetime-bound collection helpers.
using System.Collections.Generic;

namespace JetBrains.Lifetimes
{
  public static class LifetimedCollectionEx
  {
    /// <summary>Adds the item for as long as the lifetime lasts.</summary>
    public static void AddLifetimed<T>(this ICollection<T> collection, Lifetime lifetime, T item) =>
      lifetime.Bracket(() => collection.Add(item), () => collection.Remove(item));

    /// <summary>Adds the items for as long as the lifetime lasts.</summary>
    public static void AddRange<T>(this ICollection<T> collection, Lifetime lifetime, IEnumerable<T> items)
    {
      foreach (var item in items) collection.AddLifetimed(lifetime, item);
    }

    /// <summary>Adds the entry while the lifetime lasts: it is removed when the lifetime ends.</summary>
    public static void Add<TKey, TValue>(this JetBrains.Collections.Viewable.IViewableMap<TKey, TValue> map, Lifetime lifetime, TKey key, TValue value) =>
      lifetime.Bracket(() => map.Add(key, value), () => map.Remove(key));

    /// <summary>Puts under the key the value made for a lifetime nested in the given one, in place of the one there
    /// (whose lifetime ends); the entry leaves the map when its lifetime ends.</summary>
    public static void AddOrReplaceLifetimed<TKey, TValue>(this JetBrains.Collections.Viewable.IViewableMap<TKey, TValue> map, Lifetime lifetime, TKey key, System.Func<Lifetime, TValue> create)
    {
      if (ourEntries.TryGetValue(map, out var entries) && entries.TryGetValue(key, out var previous)) previous.Terminate();
      var definition = new LifetimeDefinition(lifetime);
      ourEntries.GetOrCreateValue(map)[key] = definition;
      var value = create(definition.Lifetime);
      definition.Lifetime.Bracket(() => map[key] = value, () =>
      {
        if (ourEntries.TryGetValue(map, out var current) && current.TryGetValue(key, out var held) && held == definition) current.Remove(key);
        if (map.TryGetValue(key, out var now) && Equals(now, value)) map.Remove(key);
      });
    }

    private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<object, Dictionary<object, LifetimeDefinition>> ourEntries = new();
  }
}
