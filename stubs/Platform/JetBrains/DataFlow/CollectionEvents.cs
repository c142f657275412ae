// Stand-in for the vendor platform's data-flow collections: a collection (kept in the one given)
// whose additions and removals can be listened to.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.Util;

namespace JetBrains.DataFlow
{
  public class CollectionEvents<T> : CollectionEventsBase<T>, ICollectionEvents<T>
  {
    private readonly ICollection<T> myStorage;

    public CollectionEvents(Lifetime lifetime, string id, ICollection<T> storage, bool isReadonly, ILogger logger) : base(id)
    {
      myStorage = storage;
    }

    public ISource<AddRemoveEventArgs<T>> AddRemove => this;
    public int Count { get { lock (SyncRoot) return myStorage.Count; } }
    public bool IsReadOnly => false;

    public void Add(T item)
    {
      lock (SyncRoot) myStorage.Add(item);
      Fire(Collections.Viewable.AddRemove.Add, item);
    }

    public bool Remove(T item)
    {
      bool removed;
      lock (SyncRoot) removed = myStorage.Remove(item);
      if (removed) Fire(Collections.Viewable.AddRemove.Remove, item);
      return removed;
    }

    public void Clear()
    {
      foreach (var item in Snapshot().ToList()) Remove(item);
    }

    public bool Contains(T item) { lock (SyncRoot) return myStorage.Contains(item); }
    public void CopyTo(T[] array, int arrayIndex) { lock (SyncRoot) myStorage.CopyTo(array, arrayIndex); }
    protected override IEnumerable<T> Snapshot() => myStorage;
    public IEnumerator<T> GetEnumerator() { lock (SyncRoot) return myStorage.ToList().GetEnumerator(); }
    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
  }
}
