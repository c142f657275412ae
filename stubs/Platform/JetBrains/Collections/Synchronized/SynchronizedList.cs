// Stand-in for the vendor platform's SynchronizedList: a list that many threads may use; it is
// enumerated over a copy taken under its lock.
using System.Collections;
using System.Collections.Generic;

namespace JetBrains.Collections.Synchronized
{
  public sealed class SynchronizedList<T> : IEnumerable<T>
  {
    private readonly List<T> myItems = new List<T>();

    public void Add(T item)
    {
      lock (myItems) myItems.Add(item);
    }

    public IEnumerator<T> GetEnumerator()
    {
      lock (myItems) return new List<T>(myItems).GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
  }
}
