// Stand-in for the vendor platform's data-flow collections: a collection whose additions and
// removals can be listened to. A new listener is first told of the items already there, as
// acknowledging additions.
using System.Collections.Generic;
using JetBrains.Collections.Viewable;

namespace JetBrains.DataFlow
{
  public interface IReadonlyCollectionEvents<T> : IEnumerable<T>
  {
    int Count { get; }
    ISource<AddRemoveEventArgs<T>> AddRemove { get; }
  }
}
