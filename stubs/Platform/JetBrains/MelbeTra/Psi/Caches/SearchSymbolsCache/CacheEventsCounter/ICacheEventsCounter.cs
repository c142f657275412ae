// Stand-in for the vendor platform's ICacheEventsCounter: how many events of each cache the frontend has not
// persisted yet.
using JetBrains.DataFlow;

namespace JetBrains.MelbeTra.Psi.Caches.SearchSymbolsCache.CacheEventsCounter
{
  public interface ICacheEventsCounter
  {
    void Update(CacheType cacheType, long diff);
    long Get(CacheType cacheType);
    void Reset(CacheType cacheType);
    ISimpleSignal EventsCountUpdated { get; }
  }
}
