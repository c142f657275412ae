// Stand-in for the vendor platform's ViewableMap: a dictionary that reports adds, updates and
// removes to its listeners.
using System;
using System.Collections;
using System.Collections.Generic;
using JetBrains.Lifetimes;

namespace JetBrains.Collections.Viewable
{
  public class ViewableMap<TK, TV> : IViewableMap<TK, TV>
  {
    private readonly Dictionary<TK, TV> myStorage = new Dictionary<TK, TV>();
    private readonly Signal<MapEvent<TK, TV>> myChange = new Signal<MapEvent<TK, TV>>();

    public void Advise(Lifetime lifetime, Action<MapEvent<TK, TV>> handler)
    {
      if (!lifetime.IsAlive) return;
      myChange.Advise(lifetime, handler);
      foreach (var pair in new List<KeyValuePair<TK, TV>>(myStorage))
      {
        handler(MapEvent<TK, TV>.Add(pair.Key, pair.Value));
      }
    }

    public TV this[TK key]
    {
      get => myStorage[key];
      set
      {
        if (myStorage.TryGetValue(key, out var old))
        {
          if (EqualityComparer<TV>.Default.Equals(old, value)) return;
          myStorage[key] = value;
          myChange.Fire(MapEvent<TK, TV>.Update(key, old, value));
        }
        else
        {
          myStorage[key] = value;
          myChange.Fire(MapEvent<TK, TV>.Add(key, value));
        }
      }
    }

    public ISource<MapEvent<TK, TV>> Change => myChange;

    public void Add(TK key, TV value)
    {
      myStorage.Add(key, value);
      myChange.Fire(MapEvent<TK, TV>.Add(key, value));
    }

    public bool Remove(TK key)
    {
      if (!myStorage.TryGetValue(key, out var old)) return false;
      myStorage.Remove(key);
      myChange.Fire(MapEvent<TK, TV>.Remove(key, old));
      return true;
    }

    public void Clear()
    {
      foreach (var key in new List<TK>(myStorage.Keys)) Remove(key);
    }

    public bool ContainsKey(TK key) => myStorage.ContainsKey(key);
    public bool TryGetValue(TK key, out TV value) => myStorage.TryGetValue(key, out value);
    public ICollection<TK> Keys => myStorage.Keys;
    public ICollection<TV> Values => myStorage.Values;
    public int Count => myStorage.Count;
    public bool IsReadOnly => false;
    public void Add(KeyValuePair<TK, TV> item) => Add(item.Key, item.Value);
    public bool Contains(KeyValuePair<TK, TV> item) => ((ICollection<KeyValuePair<TK, TV>>)myStorage).Contains(item);
    public void CopyTo(KeyValuePair<TK, TV>[] array, int arrayIndex) => ((ICollection<KeyValuePair<TK, TV>>)myStorage).CopyTo(array, arrayIndex);
    public bool Remove(KeyValuePair<TK, TV> item) => Contains(item) && Remove(item.Key);
    public IEnumerator<KeyValuePair<TK, TV>> GetEnumerator() => myStorage.GetEnumerator();
    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
  }
}
