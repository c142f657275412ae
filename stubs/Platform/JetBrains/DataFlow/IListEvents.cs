// Stand-in for the vendor platform's IListEvents: a list that tells its listeners of each item added
// or removed, at its index, and lets them cancel a change before it is made.
using System.Collections.Generic;
using JetBrains.Collections.Viewable;

namespace JetBrains.DataFlow
{
  public interface IListEvents<T> : ICollectionEvents<T>, IList<T>
  {
    new int Count { get; }
    new ISignal<AddRemoveIndexEventArgs<T>> AddRemove { get; }
    ISignal<BeforeAddRemoveIndexEventArgs<T>> BeforeAddRemove { get; }
    bool Insert(int index, T item, object cookie);
    bool RemoveAt(int index, object cookie);
  }
}
