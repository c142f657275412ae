// Stand-in for the vendor platform's data-flow DictionaryEvents: a dictionary that tells its
// listeners of each pair added or removed.
using System.Collections;
using System.Collections.Generic;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;

namespace JetBrains.DataFlow
{
  public class DictionaryEvents<TKey, TValue> : CollectionEventsBase<KeyValuePair<TKey, TValue>>, IDictionaryEvents<TKey, TValue>
  {
    private readonly Dictionary<TKey, TValue> myDictionary;

    public DictionaryEvents(string id, IEqualityComparer<TKey> comparer = null) : base(id)
    {
      myDictionary = new Dictionary<TKey, TValue>(comparer);
    }

    public DictionaryEvents(Lifetime lifetime, string id, IEqualityComparer<TKey> comparer = null) : this(id, comparer) { }

    public ISource<AddRemoveEventArgs<KeyValuePair<TKey, TValue>>> AddRemove => this;

    public int Count { get { lock (SyncRoot) return myDictionary.Count; } }
    public bool IsReadOnly => false;
    public ICollection<TKey> Keys { get { lock (SyncRoot) return new List<TKey>(myDictionary.Keys); } }
    public ICollection<TValue> Values { get { lock (SyncRoot) return new List<TValue>(myDictionary.Values); } }

    public TValue this[TKey key]
    {
      get { lock (SyncRoot) return myDictionary[key]; }
      set
      {
        bool hadOld;
        TValue old;
        lock (SyncRoot)
        {
          hadOld = myDictionary.TryGetValue(key, out old);
          myDictionary[key] = value;
        }
        if (hadOld) Fire(Collections.Viewable.AddRemove.Remove, new KeyValuePair<TKey, TValue>(key, old));
        Fire(Collections.Viewable.AddRemove.Add, new KeyValuePair<TKey, TValue>(key, value));
      }
    }

    /// <summary>Whether adding a key that is there already is ignored rather than an error.</summary>
    public bool SuppressItemErrors { get; set; }

    public void Add(TKey key, TValue value)
    {
      lock (SyncRoot)
      {
        if (SuppressItemErrors && myDictionary.ContainsKey(key)) return;
        myDictionary.Add(key, value);
      }
      Fire(Collections.Viewable.AddRemove.Add, new KeyValuePair<TKey, TValue>(key, value));
    }

    public bool Remove(TKey key)
    {
      TValue old;
      lock (SyncRoot)
        if (!myDictionary.Remove(key, out old)) return false;
      Fire(Collections.Viewable.AddRemove.Remove, new KeyValuePair<TKey, TValue>(key, old));
      return true;
    }

    /// <summary>Removes the key when it is there; false when it was not.</summary>
    public bool RemoveIfExist(TKey key, TValue value = default) => Remove(key);

    public void Clear()
    {
      List<KeyValuePair<TKey, TValue>> removed;
      lock (SyncRoot)
      {
        removed = new List<KeyValuePair<TKey, TValue>>(myDictionary);
        myDictionary.Clear();
      }
      foreach (var pair in removed) Fire(Collections.Viewable.AddRemove.Remove, pair);
    }

    public bool ContainsKey(TKey key) { lock (SyncRoot) return myDictionary.ContainsKey(key); }
    public bool TryGetValue(TKey key, out TValue value) { lock (SyncRoot) return myDictionary.TryGetValue(key, out value); }
    public void Add(KeyValuePair<TKey, TValue> item) => Add(item.Key, item.Value);
    public bool Contains(KeyValuePair<TKey, TValue> item) { lock (SyncRoot) return ((ICollection<KeyValuePair<TKey, TValue>>)myDictionary).Contains(item); }
    public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex) { lock (SyncRoot) ((ICollection<KeyValuePair<TKey, TValue>>)myDictionary).CopyTo(array, arrayIndex); }
    public bool Remove(KeyValuePair<TKey, TValue> item) => Contains(item) && Remove(item.Key);
    public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator() { lock (SyncRoot) return new List<KeyValuePair<TKey, TValue>>(myDictionary).GetEnumerator(); }
    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    protected override IEnumerable<KeyValuePair<TKey, TValue>> Snapshot() => myDictionary;
  }
}
