// Stand-in for the vendor platform's SynchronizedSet: a set that any thread may change; enumerating
// it goes over a snapshot.
using System.Collections;
using System.Collections.Generic;
using JetBrains.Lifetimes;

namespace JetBrains.Collections.Synchronized
{
  public class SynchronizedSet<T> : IEnumerable<T>
  {
    private readonly HashSet<T> mySet;

    public SynchronizedSet() => mySet = new HashSet<T>();

    /// <summary>A set of the items (none when null), whose items are compared by the comparer.</summary>
    public SynchronizedSet(IEnumerable<T> items, IEqualityComparer<T> comparer) => mySet = new HashSet<T>(items ?? new T[0], comparer);

    public bool Add(T item)
    {
      lock (mySet) return mySet.Add(item);
    }

    public int Count
    {
      get { lock (mySet) return mySet.Count; }
    }

    public void Clear()
    {
      lock (mySet) mySet.Clear();
    }

    public void AddRange(IEnumerable<T> items)
    {
      lock (mySet) mySet.UnionWith(items);
    }

    public bool Remove(T item)
    {
      lock (mySet) return mySet.Remove(item);
    }

    /// <summary>Adds the item; if it was not there, calls the action (under the set's lock).</summary>
    public bool Add(T item, System.Action onAdded)
    {
      lock (mySet)
      {
        if (!mySet.Add(item)) return false;
        onAdded();
        return true;
      }
    }

    /// <summary>Removes the item; if it was there, calls the action (under the set's lock).</summary>
    public bool Remove(T item, System.Action onRemoved)
    {
      lock (mySet)
      {
        if (!mySet.Remove(item)) return false;
        onRemoved();
        return true;
      }
    }

    public bool Contains(T item)
    {
      lock (mySet) return mySet.Contains(item);
    }

    /// <summary>Adds the item, and removes it when the lifetime ends.</summary>
    public void Add(Lifetime lifetime, T item) => lifetime.Bracket(() => Add(item), () => Remove(item));

    public IEnumerator<T> GetEnumerator()
    {
      lock (mySet) return new List<T>(mySet).GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
  }
}
