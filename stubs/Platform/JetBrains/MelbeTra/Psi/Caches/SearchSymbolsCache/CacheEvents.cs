// Stand-in for the vendor platform's CacheEvents: the events of one cache, sent together.
using System.Collections.Generic;

namespace JetBrains.MelbeTra.Psi.Caches.SearchSymbolsCache
{
  public sealed class CacheEvents
  {
    public CacheEvents(CacheType type, IList<CacheEvent> events)
    {
      Type = type;
      Events = events;
    }

    public CacheType Type { get; }
    public IList<CacheEvent> Events { get; }
  }
}
