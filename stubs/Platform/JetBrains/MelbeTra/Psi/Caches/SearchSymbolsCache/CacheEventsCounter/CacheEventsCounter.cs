// Stand-in for the vendor platform's CacheEventsCounter: the counts, one per cache type by its value, and
// a signal at each change.
using System.Threading;
using JetBrains.DataFlow;

namespace JetBrains.MelbeTra.Psi.Caches.SearchSymbolsCache.CacheEventsCounter
{
  public class CacheEventsCounter : ICacheEventsCounter
  {
    private readonly long[] myCounts;

    public CacheEventsCounter(long[] initialCounts) { myCounts = initialCounts; }

    public ISimpleSignal EventsCountUpdated { get; } = new SimpleSignal("EventsCountUpdated");

    public void Update(CacheType cacheType, long diff)
    {
      Interlocked.Add(ref myCounts[(int)cacheType], diff);
      EventsCountUpdated.Fire();
    }

    public long Get(CacheType cacheType) => Interlocked.Read(ref myCounts[(int)cacheType]);

    public void Reset(CacheType cacheType)
    {
      Interlocked.Exchange(ref myCounts[(int)cacheType], 0);
      EventsCountUpdated.Fire();
    }
  }
}
