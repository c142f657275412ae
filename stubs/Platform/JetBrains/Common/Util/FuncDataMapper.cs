// Stand-in for the profiling engine's FuncDataMapper: a mapping of keys to values that a function
// computes.
using System;

namespace JetBrains.Common.Util
{
  public sealed class FuncDataMapper<TKey, TValue>
  {
    private readonly Func<TKey, TValue> myMap;
    public FuncDataMapper(Func<TKey, TValue> map) { myMap = map; }
    public TValue this[TKey key] => myMap(key);
  }
}
