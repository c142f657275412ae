using System;
using System.Collections.Generic;
using JetBrains.Core;

namespace DPA.Core.Util
{
  /// <summary>
  /// Keeps at most so many items, the first ones by the comparison: adding to a full container
  /// drops its last item for the new one, or rejects the new one when that would come last.
  /// </summary>
  public class LimitedCountContainer<T>
  {
    private readonly int myCapacity;
    private readonly Comparison<T> myComparison;
    private readonly List<T> myItems = new List<T>();

    public LimitedCountContainer(int capacity, Comparison<T> comparison)
    {
      myCapacity = capacity;
      myComparison = comparison;
    }

    /// <summary>Adds the item; returns the item that does not fit (the dropped one or the new one), or none.</summary>
    public Maybe<T> Add(T item)
    {
      lock (myItems)
      {
        if (myItems.Count >= myCapacity)
        {
          var last = myItems[myItems.Count - 1];
          if (myCapacity == 0 || myComparison(item, last) >= 0)
            return new Maybe<T>(item);
          myItems.RemoveAt(myItems.Count - 1);
          Insert(item);
          return new Maybe<T>(last);
        }
        Insert(item);
        return Maybe<T>.None;
      }
    }

    private void Insert(T item)
    {
      var index = myItems.FindIndex(x => myComparison(item, x) < 0);
      myItems.Insert(index < 0 ? myItems.Count : index, item);
    }
  }
}
