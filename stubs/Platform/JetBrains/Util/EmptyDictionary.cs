// Stand-in for the vendor platform's shared empty dictionary.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace JetBrains.Util
{
  public static class EmptyDictionary<TKey, TValue>
  {
    public static readonly IDictionary<TKey, TValue> Instance = new ReadOnlyDictionary<TKey, TValue>(new Dictionary<TKey, TValue>());
  }
}
