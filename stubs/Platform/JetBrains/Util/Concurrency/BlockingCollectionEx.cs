// Stand-in for the vendor platform's helpers of blocking collections: an item added unless the
// collection no longer takes any.
using System;
using System.Collections.Concurrent;

namespace JetBrains.Util.Concurrency
{
  public static class BlockingCollectionEx
  {
    public static bool AddIfPossible<T>(this BlockingCollection<T> collection, T item)
    {
      try
      {
        return collection.TryAdd(item);
      }
      catch (InvalidOperationException)
      {
        // Adding was completed meanwhile.
        return false;
      }
    }
  }
}
