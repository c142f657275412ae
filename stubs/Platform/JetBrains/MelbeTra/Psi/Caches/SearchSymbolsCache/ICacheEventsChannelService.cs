// Stand-in for the vendor platform's ICacheEventsChannelService: the channel that the caches' events wait in.
using JetBrains.Threading;

namespace JetBrains.MelbeTra.Psi.Caches.SearchSymbolsCache
{
  public interface ICacheEventsChannelService
  {
    AsyncChannel<CacheEvents> CacheEventsChannel { get; }
  }
}
