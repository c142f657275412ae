// Stand-in for the vendor platform's data-flow ListEvents: a list that tells its listeners of each
// item added or removed.
using System.Collections;
using System.Collections.Generic;
using JetBrains.Collections.Viewable;

namespace JetBrains.DataFlow
{
  public class ListEvents<T> : CollectionEventsBase<T>, IListEvents<T>
  {
    private readonly List<T> myList = new List<T>();

    public ListEvents(string id, bool isReadonly = false) : base(id) { }

    public ListEvents(JetBrains.Lifetimes.Lifetime lifetime, string id) : base(id) { }

    public static ListEvents<T> Create(string id) => new ListEvents<T>(id);

    public void AddRange(IEnumerable<T> items)
    {
      foreach (var item in items) Add(item);
    }

    public ISource<AddRemoveEventArgs<T>> AddRemove => this;

    ISource<AddRemoveIndexEventArgs<T>> IListEvents<T>.AddRemove => new IndexedSource(this);

    public int Count { get { lock (SyncRoot) return myList.Count; } }
    public bool IsReadOnly => false;

    public T this[int index]
    {
      get { lock (SyncRoot) return myList[index]; }
      set
      {
        T old;
        lock (SyncRoot)
        {
          old = myList[index];
          myList[index] = value;
        }
        Fire(Collections.Viewable.AddRemove.Remove, old);
        Fire(Collections.Viewable.AddRemove.Add, value);
      }
    }

    public void Add(T item) => Insert(Count, item);

    public void Insert(int index, T item)
    {
      lock (SyncRoot) myList.Insert(index, item);
      Fire(Collections.Viewable.AddRemove.Add, item);
    }

    public bool Remove(T item)
    {
      lock (SyncRoot)
        if (!myList.Remove(item)) return false;
      Fire(Collections.Viewable.AddRemove.Remove, item);
      return true;
    }

    public void RemoveAt(int index) => Remove(this[index]);

    public void Clear()
    {
      List<T> removed;
      lock (SyncRoot)
      {
        removed = new List<T>(myList);
        myList.Clear();
      }
      foreach (var item in removed) Fire(Collections.Viewable.AddRemove.Remove, item);
    }

    public bool Contains(T item) { lock (SyncRoot) return myList.Contains(item); }
    public int IndexOf(T item) { lock (SyncRoot) return myList.IndexOf(item); }
    public void CopyTo(T[] array, int arrayIndex) { lock (SyncRoot) myList.CopyTo(array, arrayIndex); }
    public IEnumerator<T> GetEnumerator() { lock (SyncRoot) return new List<T>(myList).GetEnumerator(); }
    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    protected override IEnumerable<T> Snapshot() => myList;

    private sealed class IndexedSource : ISource<AddRemoveIndexEventArgs<T>>
    {
      private readonly ListEvents<T> myList;
      public IndexedSource(ListEvents<T> list) => myList = list;

      public void Advise(JetBrains.Lifetimes.Lifetime lifetime, System.Action<AddRemoveIndexEventArgs<T>> handler) =>
        myList.Advise(lifetime, args => handler(new AddRemoveIndexEventArgs<T>(args.Action, args.Value, myList.IndexOf(args.Value))));
    }
  }
}
