using System;
using System.Collections.Generic;
using JetBrains.Annotations;

namespace Mono.Debugging.Utils
{
  /// <summary>A value computed from a key and kept while it is asked for with an equal key; another key computes it again.</summary>
  public sealed class CachedValue<TValue, TKey>
  {
    private readonly Func<TKey, TValue> myFactory;
    private readonly IEqualityComparer<TKey> myComparer;
    private readonly object myLock = new();
    private bool myHasValue;
    private TKey myKey;
    private TValue myValue;

    public CachedValue([NotNull] Func<TKey, TValue> factory, [CanBeNull] IEqualityComparer<TKey> comparer = null)
    {
      myFactory = factory;
      myComparer = comparer ?? EqualityComparer<TKey>.Default;
    }

    public TValue Get(TKey key)
    {
      lock (myLock)
      {
        if (myHasValue && myComparer.Equals(myKey, key)) return myValue;
        myValue = myFactory(key);
        myKey = key;
        myHasValue = true;
        return myValue;
      }
    }
  }
}
