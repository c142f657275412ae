// Stand-in for the vendor platform's OneToListMap: each key maps to a list of values, in the
// order they were added.
using System;
using System.Collections.Generic;
using System.Linq;

namespace JetBrains.Util
{
  public class OneToListMap<TKey, TValue>
  {
    private readonly Dictionary<TKey, List<TValue>> myMap;

    public OneToListMap() => myMap = new Dictionary<TKey, List<TValue>>();

    public OneToListMap(IEqualityComparer<TKey> comparer) => myMap = new Dictionary<TKey, List<TValue>>(comparer);

    /// <summary>The key's values; empty when it has none.</summary>
    public IList<TValue> this[TKey key] => GetValuesSafe(key);

    /// <summary>The number of keys.</summary>
    public int Count => myMap.Count;

    /// <summary>The values of all keys.</summary>
    public IEnumerable<TValue> Values => myMap.Values.SelectMany(list => list);

    public void Add(TKey key, TValue value)
    {
      if (!myMap.TryGetValue(key, out var list))
        myMap[key] = list = new List<TValue>();
      list.Add(value);
    }

    /// <summary>Removes the key with all its values.</summary>
    public bool RemoveKey(TKey key) => myMap.Remove(key);

    /// <summary>The key's values; empty when it has none.</summary>
    public IList<TValue> GetValuesSafe(TKey key) => myMap.TryGetValue(key, out var list) ? list : Array.Empty<TValue>();

    /// <summary>The key's values, read-only; empty when it has none.</summary>
    public IReadOnlyCollection<TValue> GetValuesCollection(TKey key) =>
      myMap.TryGetValue(key, out var list) ? list.AsReadOnly() : Array.Empty<TValue>();
  }
}
