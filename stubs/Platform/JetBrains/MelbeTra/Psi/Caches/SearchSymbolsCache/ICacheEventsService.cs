// Stand-in for the vendor platform's ICacheEventsService: what the caches hand their events to.

namespace JetBrains.MelbeTra.Psi.Caches.SearchSymbolsCache
{
  public interface ICacheEventsService
  {
    void ProcessEvents(CacheEvents events);
  }
}
