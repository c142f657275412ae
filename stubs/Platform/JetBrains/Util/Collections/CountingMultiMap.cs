// Stand-in for the vendor platform's CountingMultiMap: each key maps to its values with the number
// of times each was added; a value leaves its key when it is removed as often as it was added.
using System.Collections.Generic;
using System.Linq;

namespace JetBrains.Util.Collections
{
  public class CountingMultiMap<TKey, TValue>
  {
    private readonly Dictionary<TKey, Dictionary<TValue, int>> myMap = new();

    /// <summary>The key's values, each as often as it was added; empty when it has none.</summary>
    public IEnumerable<TValue> this[TKey key] =>
      myMap.TryGetValue(key, out var counts) ? counts.SelectMany(pair => Enumerable.Repeat(pair.Key, pair.Value)) : Enumerable.Empty<TValue>();

    public void Add(TKey key, TValue value)
    {
      if (!myMap.TryGetValue(key, out var counts))
        myMap[key] = counts = new Dictionary<TValue, int>();
      counts[value] = counts.TryGetValue(value, out var count) ? count + 1 : 1;
    }

    /// <summary>Removes one occurrence of the value; false when the key does not hold it.</summary>
    public bool Remove(TKey key, TValue value)
    {
      if (!myMap.TryGetValue(key, out var counts) || !counts.TryGetValue(value, out var count))
        return false;
      if (count > 1)
        counts[value] = count - 1;
      else if (counts.Remove(value) && counts.Count == 0)
        myMap.Remove(key);
      return true;
    }
  }
}
