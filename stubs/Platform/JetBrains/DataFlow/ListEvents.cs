// Stand-in for the vendor platform's data-flow ListEvents: a list that tells its listeners of each
// item added or removed (with its index, to the listeners of IListEvents, who may cancel a change
// before it is made).
using System.Collections;
using System.Collections.Generic;
using JetBrains.Collections.Viewable;

namespace JetBrains.DataFlow
{
  public class ListEvents<T> : CollectionEventsBase<T>, IListEvents<T>
  {
    private readonly List<T> myList = new List<T>();
    private readonly Signal<AddRemoveIndexEventArgs<T>> myIndexed = new Signal<AddRemoveIndexEventArgs<T>>();
    private readonly Signal<BeforeAddRemoveIndexEventArgs<T>> myBefore = new Signal<BeforeAddRemoveIndexEventArgs<T>>();

    public ListEvents(string id, bool isReadonly = false) : base(id) { }

    public ListEvents(JetBrains.Lifetimes.Lifetime lifetime, string id) : base(id) { }

    /// <summary>The list holding the given items from the start.</summary>
    public ListEvents(string id, IEnumerable<T> items, bool isReadonly) : base(id) => myList.AddRange(items);

    /// <summary>The same, while the lifetime lasts.</summary>
    public ListEvents(JetBrains.Lifetimes.Lifetime lifetime, string id, IEnumerable<T> items, bool isReadonly) : this(id, items, isReadonly) { }

    public static ListEvents<T> Create(string id) => new ListEvents<T>(id);

    public void AddRange(IEnumerable<T> items)
    {
      foreach (var item in items) Add(item);
    }

    public ISource<AddRemoveEventArgs<T>> AddRemove => this;

    ISignal<AddRemoveIndexEventArgs<T>> IListEvents<T>.AddRemove => new IndexedSource(this);
    public ISignal<BeforeAddRemoveIndexEventArgs<T>> BeforeAddRemove => myBefore;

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
        Fire(Collections.Viewable.AddRemove.Remove, old, index);
        Fire(Collections.Viewable.AddRemove.Add, value, index);
      }
    }

    public void Add(T item) => Insert(Count, item);

    public void Insert(int index, T item) => Insert(index, item, null);

    public bool Insert(int index, T item, object cookie)
    {
      if (Cancelled(Collections.Viewable.AddRemove.Add, item, index, cookie)) return false;
      lock (SyncRoot) myList.Insert(index, item);
      Fire(Collections.Viewable.AddRemove.Add, item, index);
      return true;
    }

    public bool Remove(T item)
    {
      var index = IndexOf(item);
      return index >= 0 && RemoveAt(index, null);
    }

    public void RemoveAt(int index) => RemoveAt(index, null);

    public bool RemoveAt(int index, object cookie)
    {
      var item = this[index];
      if (Cancelled(Collections.Viewable.AddRemove.Remove, item, index, cookie)) return false;
      lock (SyncRoot) myList.RemoveAt(index);
      Fire(Collections.Viewable.AddRemove.Remove, item, index);
      return true;
    }

    private bool Cancelled(AddRemove action, T item, int index, object cookie)
    {
      var args = new BeforeAddRemoveIndexEventArgs<T>(this, action, item, index, cookie);
      myBefore.Fire(args);
      return args.Cancel;
    }

    private void Fire(AddRemove action, T item, int index)
    {
      Fire(action, item);
      myIndexed.Fire(new AddRemoveIndexEventArgs<T>(this, action, item, index, null));
    }

    public void Clear()
    {
      List<T> removed;
      lock (SyncRoot)
      {
        removed = new List<T>(myList);
        myList.Clear();
      }
      for (var index = removed.Count - 1; index >= 0; index--) Fire(Collections.Viewable.AddRemove.Remove, removed[index], index);
    }

    public bool Contains(T item) { lock (SyncRoot) return myList.Contains(item); }
    public int IndexOf(T item) { lock (SyncRoot) return myList.IndexOf(item); }
    public void CopyTo(T[] array, int arrayIndex) { lock (SyncRoot) myList.CopyTo(array, arrayIndex); }
    public IEnumerator<T> GetEnumerator() { lock (SyncRoot) return new List<T>(myList).GetEnumerator(); }
    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    protected override IEnumerable<T> Snapshot() => myList;

    /// <summary>The indexed changes; a new listener first hears of the items already there.</summary>
    private sealed class IndexedSource : ISignal<AddRemoveIndexEventArgs<T>>
    {
      private readonly ListEvents<T> myList;
      public IndexedSource(ListEvents<T> list) => myList = list;

      public void Advise(JetBrains.Lifetimes.Lifetime lifetime, System.Action<AddRemoveIndexEventArgs<T>> handler)
      {
        List<T> existing;
        lock (myList.SyncRoot)
        {
          existing = new List<T>(myList.myList);
          myList.myIndexed.Advise(lifetime, handler);
        }
        for (var index = 0; index < existing.Count && lifetime.IsAlive; index++)
          handler(new AddRemoveIndexEventArgs<T>(myList, Collections.Viewable.AddRemove.Add, existing[index], index, null));
      }

      public void Fire(AddRemoveIndexEventArgs<T> value) => myList.myIndexed.Fire(value);
    }
  }
}
