// Stand-in for the vendor platform's WeakHashSet: a set that holds its items weakly.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace JetBrains.Util
{
  public class WeakHashSet<T> : IEnumerable<T> where T : class
  {
    private readonly List<System.WeakReference<T>> myItems = new List<System.WeakReference<T>>();

    public void Add(T item)
    {
      lock (myItems)
        if (!this.Contains(item)) myItems.Add(new System.WeakReference<T>(item));
    }

    /// <summary>Drops the entries whose items were collected.</summary>
    public void Sweep()
    {
      lock (myItems) myItems.RemoveAll(r => !r.TryGetTarget(out _));
    }

    public IEnumerator<T> GetEnumerator()
    {
      List<T> alive;
      lock (myItems) alive = myItems.Select(r => r.TryGetTarget(out var item) ? item : null).Where(i => i != null).ToList();
      return alive.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
  }
}
