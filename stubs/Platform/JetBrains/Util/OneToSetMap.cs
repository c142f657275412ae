// Stand-in for the vendor platform's OneToSetMap: each key maps to a set of values.
using System.Collections.Generic;

namespace JetBrains.Util
{
  public class OneToSetMap<TKey, TValue> : IEnumerable<KeyValuePair<TKey, ISet<TValue>>>
  {
    private readonly Dictionary<TKey, HashSet<TValue>> myMap = new();

    /// <summary>Adds the value to the key's set; false when it was there already.</summary>
    public bool Add(TKey key, TValue value)
    {
      if (!myMap.TryGetValue(key, out var set))
        myMap[key] = set = new HashSet<TValue>();
      return set.Add(value);
    }

    /// <summary>Removes the value from the key's set, and the key when its set becomes empty.</summary>
    public bool Remove(TKey key, TValue value)
    {
      if (!myMap.TryGetValue(key, out var set) || !set.Remove(value))
        return false;
      if (set.Count == 0)
        myMap.Remove(key);
      return true;
    }

    public void AddRange(TKey key, IEnumerable<TValue> values)
    {
      foreach (var value in values) Add(key, value);
    }

    public ICollection<TKey> Keys => myMap.Keys;

    /// <summary>The key's values; an empty set when it has none.</summary>
    public ISet<TValue> this[TKey key] => GetValuesSafe(key);

    public void Clear() => myMap.Clear();

    public IEnumerator<KeyValuePair<TKey, ISet<TValue>>> GetEnumerator()
    {
      foreach (var pair in myMap) yield return new KeyValuePair<TKey, ISet<TValue>>(pair.Key, pair.Value);
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();

    /// <summary>The key's values; an empty set when it has none.</summary>
    public ISet<TValue> GetValuesSafe(TKey key) =>
      myMap.TryGetValue(key, out var set) ? set : new HashSet<TValue>();
  }
}
