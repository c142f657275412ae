// Stand-in for the vendor platform's SynchronizedSet: a set that any thread may change; enumerating
// it goes over a snapshot.
using System.Collections;
using System.Collections.Generic;
using JetBrains.Lifetimes;

namespace JetBrains.Collections.Synchronized
{
  public class SynchronizedSet<T> : IEnumerable<T>
  {
    private readonly HashSet<T> mySet = new HashSet<T>();

    public bool Add(T item)
    {
      lock (mySet) return mySet.Add(item);
    }

    public bool Remove(T item)
    {
      lock (mySet) return mySet.Remove(item);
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
