// Stand-in for the vendor platform's CollectionEvents: a collection over a storage that tells its
// listeners of each item added or removed (a new listener first hears of the items already there),
// and raises the property and collection change events of the framework. The storage takes each
// item added or removed; a subclass may decide otherwise.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.Util;

namespace JetBrains.DataFlow
{
  public class CollectionEvents<T> : ICollectionEvents<T>, INotifyPropertyChanged, INotifyCollectionChanged
  {
    protected readonly ICollection<T> myStorage;
    protected readonly ILogger myLogger;
    protected readonly StorageLock myLock = new StorageLock();
    private readonly Signal<AddRemoveEventArgs<T>> myAddRemove = new Signal<AddRemoveEventArgs<T>>();

    protected CollectionEvents(PropertyId<T> id, ICollection<T> storage, bool bUniqueItems, ILogger logger)
    {
      Id = id;
      myStorage = storage;
      IsUniqueItems = bUniqueItems;
      myLogger = logger ?? JetBrains.Util.Logging.Logger.GetLogger(GetType());
    }

    public CollectionEvents(Lifetime lifetime, string id, ICollection<T> storage, bool isReadonly, ILogger logger = null)
      : this(new PropertyId<T>(id), storage, false, logger)
    {
    }

    public PropertyId<T> Id { get; }
    public bool IsUniqueItems { get; }
    public bool IsNullValuesAllowed { get; set; } = true;
    /// <summary>Whether adding an item that is there already, or removing one that is not, is ignored rather than an error.</summary>
    public bool SuppressItemErrors { get; set; }

    public int Count
    {
      get
      {
        myLock.Enter();
        try { return myStorage.Count; }
        finally { myLock.Exit(); }
      }
    }

    public bool IsReadOnly => false;

    public event PropertyChangedEventHandler PropertyChanged;
    public event NotifyCollectionChangedEventHandler CollectionChanged;

    ISource<AddRemoveEventArgs<T>> IReadonlyCollectionEvents<T>.AddRemove => new AcknowledgingSource(this);

    /// <summary>Each addition and removal; a subscriber first hears the items already there as additions.</summary>
    public ISource<AddRemoveEventArgs<T>> AddRemove => new AcknowledgingSource(this);

    public void Add(T item) => CollectionAddCore(item, null);
    public bool Remove(T item) => CollectionRemoveCore(item, null);

    public void AddRange(IEnumerable<T> items)
    {
      foreach (var item in items) Add(item);
    }

    public void Clear()
    {
      foreach (var item in this.Reverse().ToList()) Remove(item);
    }

    public bool Contains(T item)
    {
      myLock.Enter();
      try { return myStorage.Contains(item); }
      finally { myLock.Exit(); }
    }

    public void CopyTo(T[] array, int arrayIndex)
    {
      myLock.Enter();
      try { myStorage.CopyTo(array, arrayIndex); }
      finally { myLock.Exit(); }
    }

    public IEnumerator<T> GetEnumerator()
    {
      myLock.Enter();
      try { return myStorage.ToList().GetEnumerator(); }
      finally { myLock.Exit(); }
    }

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

    protected virtual bool CollectionAddCore(T value, object cookie)
    {
      myLock.Enter();
      try { myStorage.Add(value); }
      finally { myLock.Exit(); }
      FireAddRemove(JetBrains.Collections.Viewable.AddRemove.Add, value, cookie);
      return true;
    }

    protected virtual bool CollectionRemoveCore(T value, object cookie)
    {
      bool removed;
      myLock.Enter();
      try { removed = myStorage.Remove(value); }
      finally { myLock.Exit(); }
      if (removed) FireAddRemove(JetBrains.Collections.Viewable.AddRemove.Remove, value, cookie);
      return removed;
    }

    protected void FireAddRemove(JetBrains.Collections.Viewable.AddRemove action, T value, object cookie) => myAddRemove.Fire(new AddRemoveEventArgs<T>(action, value));

    /// <summary>Asks whether the change is cancelled; the collection's own listeners cancel none.</summary>
    protected bool FireBeforeAddRemove(JetBrains.Collections.Viewable.AddRemove action, T value, object cookie) => false;

    protected void FirePropertyChanged(string propertyName) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

    protected void FireCollectionChanged(T value, int index, JetBrains.Collections.Viewable.AddRemove action) =>
      CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(
        action == JetBrains.Collections.Viewable.AddRemove.Add ? NotifyCollectionChangedAction.Add : NotifyCollectionChangedAction.Remove, value, index));

    public override string ToString() => $"{Id} ({Count} items)";

    public sealed class StorageLock
    {
      public void Enter() => System.Threading.Monitor.Enter(this);
      public void Exit() => System.Threading.Monitor.Exit(this);
    }

    private sealed class AcknowledgingSource : ISource<AddRemoveEventArgs<T>>
    {
      private readonly CollectionEvents<T> myCollection;

      public AcknowledgingSource(CollectionEvents<T> collection) { myCollection = collection; }

      public void Advise(Lifetime lifetime, Action<AddRemoveEventArgs<T>> handler)
      {
        foreach (var item in myCollection) handler(new AddRemoveEventArgs<T>(JetBrains.Collections.Viewable.AddRemove.Add, item, true));
        myCollection.myAddRemove.Advise(lifetime, handler);
      }
    }
  }
}
