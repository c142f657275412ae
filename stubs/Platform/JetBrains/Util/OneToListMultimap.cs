// Stand-in for the vendor platform's OneToListMultimap: a list of values for each key, in the order added.
using System.Collections.Generic;

namespace JetBrains.Util
{
  public class OneToListMultimap<TKey, TValue>
  {
    private readonly Dictionary<TKey, List<TValue>> myLists = new Dictionary<TKey, List<TValue>>();

    public void Add(TKey key, TValue value)
    {
      if (!myLists.TryGetValue(key, out var list)) myLists[key] = list = new List<TValue>();
      list.Add(value);
    }

    /// <summary>The key's values, none where the key has none.</summary>
    public IList<TValue> GetValuesSafe(TKey key) => myLists.TryGetValue(key, out var list) ? list : new List<TValue>();
  }
}
