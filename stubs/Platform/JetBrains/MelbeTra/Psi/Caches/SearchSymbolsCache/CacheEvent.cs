// Stand-in for the vendor platform's CacheEvent: an entity of a cache, added or removed.

namespace JetBrains.MelbeTra.Psi.Caches.SearchSymbolsCache
{
  public sealed class CacheEvent
  {
    public CacheEvent(EventType type, string id, CacheType cacheType)
    {
      Type = type;
      Id = id;
      CacheType = cacheType;
    }

    public EventType Type { get; }
    public string Id { get; }
    public CacheType CacheType { get; }
  }
}
