/*
 * Keeps an ordered list whose inserts and removals raise index-aware events: a cancellable
 * BeforeAddRemove signal first, then the AddRemove signal, then the base collection event, a Count
 * property change and a collection-changed notice. Every mutation ends in ListAddCore or
 * ListRemoveCore, which validate input, ask the before-signal and the base for a veto, change
 * storage under myLock, and fire the after-events outside the lock. The base collection's add and
 * remove overrides route into these cores. Subscribers get the current contents replayed as adds
 * when they subscribe, and the AddRemove signal replays them as removals when one unsubscribes.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Collections.Viewable;
using JetBrains.DataFlow;
using JetBrains.DataFlow.Infra;
using JetBrains.Util;
using AddRemoveKind = JetBrains.Collections.Viewable.AddRemove;

namespace JetBrains.Rider.PMC.Plugin.Options.Controls;

[Serializable]
public class SafeListEvents<TValue> : CollectionEvents<TValue>, IListEvents<TValue>
{
  /// <summary>
  /// Raised after storage has changed, carrying the action, value and index; subscriber exceptions
  /// are caught and logged by FireAddRemove.
  /// </summary>
  protected readonly SignalWithDelegates<AddRemoveIndexEventArgs<TValue>> MySignalAddRemove;
  /// <summary>
  /// Raised before a change; any subscriber may set Cancel to veto it.
  /// </summary>
  protected readonly SignalWithDelegates<BeforeAddRemoveIndexEventArgs<TValue>> MySignalBeforeAddRemove;

  /// <summary>
  /// The cast fails on use unless the storage given to the constructor implements
  /// IList&lt;TValue&gt;.
  /// </summary>
  private IList<TValue> ListStorage => (IList<TValue>)myStorage;

  public SafeListEvents([NotNull] PropertyId<TValue> id, [NotNull] IList<TValue> storage, bool bUniqueItems,
    ILogger logger = null) : base(id, storage, bUniqueItems, logger)
  {
    // Each signal is named after the property id plus a suffix, and its advise hooks replay the
    // current items so a handler starts in step with the list.
    MySignalBeforeAddRemove = new SignalWithDelegates<BeforeAddRemoveIndexEventArgs<TValue>>($"{id}/BeforeAddRemove",
      new ThrowWhatYouCanLogger(myLogger));
    MySignalBeforeAddRemove.BeforeAdviseHandler = OnAcknowledgeSinkBeforeAddRemove;
    MySignalAddRemove = new SignalWithDelegates<AddRemoveIndexEventArgs<TValue>>($"{id}/AddRemove", myLogger);
    // Adds are replayed when a handler subscribes and removals when it unsubscribes, so it sees
    // the list grow from empty and shrink back to empty.
    MySignalAddRemove.AfterAdviseHandler = OnAcknowledgeSinkAddRemove_Add;
    MySignalAddRemove.AfterUnadviseHandler = OnAcknowledgeSinkAddRemove_Remove;
  }

  public SafeListEvents([NotNull] string id, bool bUniqueItems)
    : this(new PropertyId<TValue>(id), new List<TValue>(), bUniqueItems)
  {
  }

  [Pure]
  public static SafeListEvents<TValue> Create([NotNull] string id)
  {
    return new SafeListEvents<TValue>(new PropertyId<TValue>(id), new List<TValue>(), false);
  }

  [Pure]
  public static SafeListEvents<TValue> CreateWithUniqueItems([NotNull] string id)
  {
    // Unique-item variant; a duplicate add is then caught by the IsUniqueItems check in
    // ListAddCore.
    return new SafeListEvents<TValue>(new PropertyId<TValue>(id), new OrderedHashSet<TValue>(), true);
  }

  /// <summary>
  /// Protected method to fire the AddRemove event that can be overridden in descent classes.
  /// <see cref="FireAddRemove(JetBrains.DataFlow.AddRemoveIndexEventArgs{TValue},object)"/> for details.
  /// </summary>
  protected void FireAddRemove(AddRemove action, TValue value, int index, object cookie)
  {
    var args = new AddRemoveIndexEventArgs<TValue>(this, action, value, index, cookie);
    FireAddRemove(args, cookie);
  }

  /// <summary>
  /// Protected method to fire the AddRemove event that can be overridden in descent classes.
  /// </summary>
  protected void FireAddRemove(AddRemoveIndexEventArgs<TValue> args, object cookie)
  {
    var value = args.Value;

    try
    {
      // A throwing subscriber is logged rather than propagated, so the base collection event below
      // still fires.
      MySignalAddRemove.Fire(args, cookie);
    }
    catch (Exception e)
    {
      myLogger.Error(e);
    }

    base.FireAddRemove(args.Action, value, cookie);
  }

  /// <summary>
  /// Protected method to fire the BeforeAddRemove event that can be overridden in descent classes.
  /// <see cref="FireBeforeAddRemove(JetBrains.DataFlow.BeforeAddRemoveIndexEventArgs{TValue},object)"/> for details.
  /// </summary>
  protected bool FireBeforeAddRemove(AddRemove action, TValue value, int index, object cookie)
  {
    var args = new BeforeAddRemoveIndexEventArgs<TValue>(this, action, value, index, cookie);
    return FireBeforeAddRemove(args, cookie);
  }

  /// <summary>
  /// Protected method to fire the BeforeAddRemove event that can be overridden in descent classes.
  /// </summary>
  protected bool FireBeforeAddRemove(BeforeAddRemoveIndexEventArgs<TValue> args, object cookie)
  {
    var value = args.Value;

    MySignalBeforeAddRemove.Fire(args, cookie);
    // The signal fires first and the base before-event always runs as well; true means cancel,
    // returned if either vetoed. Exceptions from before-signal subscribers are not caught here.
    return base.FireBeforeAddRemove(args.Action, value, cookie) || args.Cancel;
  }

  /// <summary>
  /// nIndexOrEnd is an insert position from 0 to Count, or -1 to append. Returns false when vetoed
  /// or when a duplicate is suppressed; invalid input throws.
  /// </summary>
  protected virtual bool ListAddCore(TValue value, int nIndexOrEnd, object cookie)
  {
    if (!IsNullValuesAllowed)
    {
      // Comparing with default(TValue) also rejects zero-like values of value types, such as 0 for
      // int, when nulls are disallowed.
      if (Equals(value, default(TValue)))
        throw new ArgumentNullException(nameof(value));
    }

    if (nIndexOrEnd < -1)
      throw new ArgumentOutOfRangeException(nameof(nIndexOrEnd), nIndexOrEnd, "The index must be nonnegative.");

    if (nIndexOrEnd > Count)
    {
      throw new ArgumentOutOfRangeException(nameof(nIndexOrEnd), nIndexOrEnd,
        "The index must not fall beyond the end of the list.");
    }

    if (IsUniqueItems && Contains(value))
    {
      if (SuppressItemErrors)
        return false;

      throw ErrorAlreadyPresent(Id, value);
    }

    // Resolves -1 to the end: with Count 3, both -1 and 3 give index 3, so events always carry a
    // concrete position.
    var viewableInsertIndex = nIndexOrEnd >= 0 ? nIndexOrEnd : Count;
    // The veto is asked before the lock is taken and before storage changes, so a cancelled add
    // changes nothing and fires no after-events.
    if (FireBeforeAddRemove(AddRemoveKind.Add, value, viewableInsertIndex, cookie))
      return false;

    myLock.Enter();
    try
    {
      ListStorage.Insert(nIndexOrEnd >= 0 ? nIndexOrEnd : myStorage.Count, value);
    }
    finally
    {
      myLock.Exit();
    }

    // After-events fire outside the lock in this order: the AddRemove signal and base event, the
    // Count change, then collection changed.
    FireAddRemove(AddRemoveKind.Add, value, viewableInsertIndex, cookie);
    FirePropertyChanged(nameof(Count));
    FireCollectionChanged(value, viewableInsertIndex, AddRemoveKind.Add);
    return true;

    // Builds the duplicate error with the item type, item and id attached as exception data.
    ArgumentException ErrorAlreadyPresent(PropertyId<TValue> id, TValue c)
    {
      return new ArgumentException("Could not add an item to the list because the item is already present in the list.")
        .WithDataSafe("ItemType", () => typeof(TValue).FullName)
        .WithDataSafe("Item", () => c)
        .WithDataSafe("Id", () => id);
    }
  }

  /// <summary>
  /// Removes the item at index, which must lie in 0..Count-1; returns false if a before-subscriber
  /// or the base vetoes.
  /// </summary>
  protected virtual bool ListRemoveCore(int index, object cookie)
  {
    if (index < 0) throw new ArgumentOutOfRangeException(nameof(index), index, "The index must be nonnegative.");

    if (index >= Count)
    {
      throw new ArgumentOutOfRangeException(nameof(index), index,
        "The index must not fall beyond the end of the list.");
    }

    // The value is read before removal so both the before and after events can report which item
    // leaves.
    var value = this[index];
    if (FireBeforeAddRemove(AddRemoveKind.Remove, value, index, cookie))
      return false;

    myLock.Enter();
    try
    {
      ListStorage.RemoveAt(index);
    }
    finally
    {
      myLock.Exit();
    }

    FireAddRemove(AddRemoveKind.Remove, value, index, cookie);
    FirePropertyChanged(nameof(Count));
    FireCollectionChanged(value, index, AddRemoveKind.Remove);
    return true;
  }

  private void OnAcknowledgeSinkAddRemove_Add(Action<AddRemoveIndexEventArgs<TValue>> handler)
  {
    // One args object is reused for every item; the setter rewrites its value and index before
    // each call, so a handler that stores args will see it change.
    var args = AddRemoveIndexEventArgs<TValue>.CreateAcknowledgementArgs(this, AddRemoveKind.Add, null, out var valueAndIndexSetter);
    // need to iterate in the normal direction to signal acknowledge the e.m.Add events as if the element were added one-by-one from scratch.
    for (int i = 0; i < Count; i++)
    {
      // A failure for one item is logged and the replay continues with the next index.
      try
      {
        var value = this[i];
        valueAndIndexSetter(value, i);
        handler(args);
      }
      catch (Exception e)
      {
        myLogger.Error(e);
      }
    }
  }

  private void OnAcknowledgeSinkAddRemove_Remove(Action<AddRemoveIndexEventArgs<TValue>> handler)
  {
    var args = AddRemoveIndexEventArgs<TValue>.CreateAcknowledgementArgs(this, AddRemoveKind.Remove, null, out var valueAndIndexSetter);
    // need to iterate in the decreasing direction to signal acknowledge the e.m.Remove events as if the element were removed one-by-one from scratch.
    for (int i = Count - 1; i >= 0; i--)
    {
      try
      {
        var value = this[i];
        valueAndIndexSetter(value, i);
        handler(args);
      }
      catch (Exception e)
      {
        myLogger.Error(e);
      }
    }
  }

  /// <summary>
  /// Replays current items as Add before-events to a new subscriber and returns false at the first
  /// Cancel; unlike the after-replays, exceptions are not caught.
  /// </summary>
  private bool OnAcknowledgeSinkBeforeAddRemove(Action<BeforeAddRemoveIndexEventArgs<TValue>> handler)
  {
    var args = BeforeAddRemoveIndexEventArgs<TValue>.CreateAcknowledgementArgs(this, AddRemoveKind.Add, null, out var valueAndIndexSetter); 
    for (int i = 0; i < Count; i++)
    {
      var value = this[i];
      valueAndIndexSetter(value, i);
      handler(args);
      if (args.Cancel)
        return false;
    }

    return true;
  }

  protected override bool CollectionAddCore(TValue value, object cookie)
  {
    // The base add appends by passing -1 as the index.
    return ListAddCore(value, -1, cookie);
  }

  protected override bool CollectionRemoveCore(TValue value, object cookie)
  {
    if (!IsNullValuesAllowed)
    {
      if (Equals(value, default(TValue)))
        throw new ArgumentNullException(nameof(value));
    }

    var removed = false;
    var errors = false;
    // The lock is held for the whole search, including the nested ListRemoveCore call and the
    // events it fires.
    myLock.Enter();

#pragma warning disable CS0168
    try
    {
      // necessary cycle direction to remove last if there are several items in the collection
      for (int i = Count - 1; i >= 0; i--)
      {
        try
        {
          // Uses the static object.Equals, so two nulls count as equal.
          if (i >= myStorage.Count || !Equals(ListStorage[i], value))
            continue;

          removed = true;
          // A vetoed removal still counts as found but sets errors; the loop stops at the first
          // match from the end, which is the last-positioned equal item.
          errors |= !ListRemoveCore(i, cookie);
          break;
        }
        catch (Exception ex)
        {
          // An exception is logged and the search goes on to lower indices, so an earlier equal
          // item may be removed instead.
          errors = true;
          myLogger.Error(ex);
        }
      }
    }
    finally
    {
      myLock.Exit();
    }
#pragma warning restore CS0168

    // Not found: returns false when item errors are suppressed, otherwise throws
    // ArgumentException.
    if (!removed)
    {
      if (SuppressItemErrors)
        return false;

      throw ErrorMissing(value, Id);
    }

    // Found but vetoed or failed: throws InvalidOperationException unless item errors are
    // suppressed, in which case true is returned.
    if (errors && !SuppressItemErrors)
    {
      throw ErrorUnknown(value, Id);
    }

    return true;

    ArgumentException ErrorMissing(TValue d, PropertyId<TValue> id)
    {
      return new ArgumentException("Failed to remove the item because it was not present in the list.")
        .WithDataSafe("Item", () => d)
        .WithDataSafe("Id", () => id);
    }

    InvalidOperationException ErrorUnknown(TValue g, PropertyId<TValue> id)
    {
      return new InvalidOperationException("Failed to remove an item from the collection due to an unknown reason.")
        .WithDataSafe("Item", () => g)
        .WithDataSafe("Id", () => id);
    }
  }

#region IListEvents impl

  /// <summary>
  /// Reads and writes hold myLock; the setter replaces an item with a removal followed by an insert
  /// at the same index, so subscribers see two events rather than a replace.
  /// </summary>
  public TValue this[int index]
  {
    get
    {
      myLock.Enter();
      try
      {
        return ListStorage[index];
      }
      finally
      {
        myLock.Exit();
      }
    }
    set
    {
      myLock.Enter();
      try
      {
        if (Equals(value, ListStorage[index]))
          return;

        // A value already present elsewhere in a unique list is rejected by Insert before anything
        // is removed.
        if (IsUniqueItems && ListStorage.Contains(value))
        {
          Insert(index, value, null);
          return;
        }

        // If the removal is vetoed, the insert is skipped and the old item stays.
        if (!RemoveAt(index, null))
          return;
        Insert(index, value, null);
      }
      finally
      {
        myLock.Exit();
      }
    }
  }

  public int IndexOf(TValue item)
  {
    myLock.Enter();
    try
    {
      return ListStorage.IndexOf(item);
    }
    finally
    {
      myLock.Exit();
    }
  }

  /// <summary>
  /// Discards the result, so a cancelled or suppressed insert is not reported to the caller.
  /// </summary>
  public void Insert(int index, TValue item)
  {
    Insert(index, item, null);
  }

  public bool Insert(int index, TValue item, [CanBeNull] object cookie)
  {
    return ListAddCore(item, index, cookie);
  }

  public ISignal<AddRemoveIndexEventArgs<TValue>> AddRemove => MySignalAddRemove;
  public ISignal<BeforeAddRemoveIndexEventArgs<TValue>> BeforeAddRemove => MySignalBeforeAddRemove;

  /// <summary>
  /// Dispatches to Insert or RemoveAt; for Remove the item argument is ignored and whatever sits at
  /// index is removed, and for Add an index of -1 appends.
  /// </summary>
  public bool Modify(AddRemoveKind action, TValue item, int index, object cookie)
  {
    switch (action)
    {
      case AddRemoveKind.Add:
        return Insert(index, item, cookie);
      case AddRemoveKind.Remove:
        return RemoveAt(index, cookie);
      default:
        throw new ArgumentOutOfRangeException(nameof(action), action, "An unexpected action encountered.");
    }
  }

  /// <summary>
  /// The item factory is called only for Add, so a Remove never builds a value.
  /// </summary>
  public bool Modify(AddRemoveKind action, Func<TValue> funcGetItemIfAdding, int index, object cookie)
  {
    switch (action)
    {
      case AddRemoveKind.Add:
        return Insert(index, funcGetItemIfAdding(), cookie);
      case AddRemoveKind.Remove:
        return RemoveAt(index, cookie);
      default:
        throw new ArgumentOutOfRangeException(nameof(action), action, "An unexpected action encountered.");
    }
  }

  /// <summary>
  /// Discards the result, so a vetoed removal is not reported to the caller.
  /// </summary>
  public void RemoveAt(int index)
  {
    RemoveAt(index, null);
  }

  public bool RemoveAt(int index, [CanBeNull] object cookie)
  {
    return ListRemoveCore(index, cookie);
  }

#endregion
}
