// Stand-in for the vendor platform's data-flow IListEvents: a list that tells its listeners of each
// item added or removed, with the item's place in the list.
using System.Collections.Generic;
using JetBrains.Collections.Viewable;

namespace JetBrains.DataFlow
{
  public interface IListEvents<T> : ICollectionEvents<T>, IList<T>
  {
    new int Count { get; }
    new ISource<AddRemoveIndexEventArgs<T>> AddRemove { get; }
  }
}
