// Stand-in for the vendor platform's IPersistentSortedMap: a dictionary kept in a file, its keys in order.
using System;
using System.Collections.Generic;

namespace JetBrains.Util.PersistentMap
{
  public interface IPersistentSortedMap<TKey, TValue> : IDictionary<TKey, TValue>, IDisposable
  {
  }
}
