// Stand-in for the vendor platform's data-flow collections: the writable collection with events.
using System.Collections.Generic;

namespace JetBrains.DataFlow
{
  public interface ICollectionEvents<T> : IReadonlyCollectionEvents<T>, ICollection<T>
  {
    new int Count { get; }
  }
}
