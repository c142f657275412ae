// Stand-in for the vendor platform's counting of a batch of events, each under its cache.
using System.Collections.Generic;
using System.Linq;

namespace JetBrains.MelbeTra.Psi.Caches.SearchSymbolsCache.CacheEventsCounter
{
  public static class CacheEventsCounterEx
  {
    public static void UpdateAll(this ICacheEventsCounter counter, IList<CacheEvent> events)
    {
      foreach (var group in events.GroupBy(e => e.CacheType))
        counter.Update(group.Key, group.Count());
    }
  }
}
