// Stand-in for the vendor platform's UnlimitedInactiveItemsEvictingCache: a cache of any size
// that forgets an item nobody asked for during the inactivity time. Evicted items are swept at
// most once per check period, when the cache is used; the cache is emptied when its lifetime ends.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using JetBrains.Lifetimes;

namespace JetBrains.Util.Caches
{
  public class UnlimitedInactiveItemsEvictingCache<TKey, TValue>
  {
    private readonly object myLock = new();
    private readonly Dictionary<TKey, (TValue Value, long LastUsed)> myItems = new();
    private readonly long myCheckPeriodMs;
    private readonly long myInactivityMs;
    private readonly Stopwatch myClock = Stopwatch.StartNew();
    private long myLastCheck;

    /// <param name="lifetime">The cache is emptied when it ends.</param>
    /// <param name="checkPeriodMs">How often (at most) inactive items are looked for.</param>
    /// <param name="inactivityMs">How long an item lives without being asked for.</param>
    public UnlimitedInactiveItemsEvictingCache(Lifetime lifetime, int checkPeriodMs, int inactivityMs)
    {
      myCheckPeriodMs = checkPeriodMs;
      myInactivityMs = inactivityMs;
      lifetime.OnTermination(() =>
      {
        lock (myLock) myItems.Clear();
      });
    }

    public bool TryGetFromCache(TKey key, out TValue value)
    {
      lock (myLock)
      {
        var now = myClock.ElapsedMilliseconds;
        Evict(now);
        if (myItems.TryGetValue(key, out var item))
        {
          myItems[key] = (item.Value, now);
          value = item.Value;
          return true;
        }

        value = default;
        return false;
      }
    }

    public void AddToCache(TKey key, TValue value)
    {
      lock (myLock)
      {
        var now = myClock.ElapsedMilliseconds;
        Evict(now);
        myItems[key] = (value, now);
      }
    }

    private void Evict(long now)
    {
      if (now - myLastCheck < myCheckPeriodMs)
        return;
      myLastCheck = now;
      foreach (var key in myItems.Where(pair => now - pair.Value.LastUsed > myInactivityMs).Select(pair => pair.Key).ToList())
        myItems.Remove(key);
    }
  }
}
