// Stand-in for the vendor platform's OptimizedPersistentSortedMap: a persistent map with an optional
// in-memory cache in front of its reads; the inner map is disposed with the lifetime.
using System.Collections;
using System.Collections.Generic;
using JetBrains.Lifetimes;
using JetBrains.Util.Caches;

namespace JetBrains.Util.PersistentMap
{
  public sealed class OptimizedPersistentSortedMap<TKey, TValue> : IDictionary<TKey, TValue>
  {
    private readonly IPersistentSortedMap<TKey, TValue> myInner;

    public OptimizedPersistentSortedMap(Lifetime lifetime, IPersistentSortedMap<TKey, TValue> inner)
    {
      myInner = inner;
      lifetime.OnTermination(inner.Dispose);
    }

    public DirectMappedCache<TKey, TValue> Cache { get; set; }

    public TValue this[TKey key]
    {
      get => TryGetValue(key, out var value) ? value : throw new KeyNotFoundException(key?.ToString());
      set { myInner[key] = value; Cache?.Forget(key); }
    }

    public bool TryGetValue(TKey key, out TValue value)
    {
      if (Cache == null)
        return myInner.TryGetValue(key, out value);
      var found = false;
      value = Cache.GetOrCreate(key, myInner, (k, inner) => (found = inner.TryGetValue(k, out var v)) ? v : default);
      return found || !EqualityComparer<TValue>.Default.Equals(value, default) || myInner.ContainsKey(key);
    }

    public void Add(TKey key, TValue value) { myInner.Add(key, value); Cache?.Forget(key); }
    public bool Remove(TKey key) { Cache?.Forget(key); return myInner.Remove(key); }
    public bool ContainsKey(TKey key) => myInner.ContainsKey(key);
    public void Clear() { foreach (var key in myInner.Keys) Cache?.Forget(key); myInner.Clear(); }
    public ICollection<TKey> Keys => myInner.Keys;
    public ICollection<TValue> Values => myInner.Values;
    public int Count => myInner.Count;
    public bool IsReadOnly => false;
    public void Add(KeyValuePair<TKey, TValue> item) => Add(item.Key, item.Value);
    public bool Contains(KeyValuePair<TKey, TValue> item) => myInner.Contains(item);
    public void CopyTo(KeyValuePair<TKey, TValue>[] array, int index) => myInner.CopyTo(array, index);
    public bool Remove(KeyValuePair<TKey, TValue> item) { Cache?.Forget(item.Key); return myInner.Remove(item); }
    public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator() => myInner.GetEnumerator();
    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
  }
}
