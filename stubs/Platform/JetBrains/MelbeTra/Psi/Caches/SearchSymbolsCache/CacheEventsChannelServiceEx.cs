// Stand-in for the vendor platform's reading of the caches' events channel: wait for events, then take
// all that wait.
using System.Collections.Generic;
using System.Threading.Tasks;
using JetBrains.Lifetimes;
using JetBrains.Threading;

namespace JetBrains.MelbeTra.Psi.Caches.SearchSymbolsCache
{
  public static class CacheEventsChannelServiceEx
  {
    /// <summary>The channel needs no preparation: it is ready once created.</summary>
    public static Task Start(this ICacheEventsChannelService service, Lifetime lifetime) => Task.CompletedTask;

    /// <summary>Completes with true once events wait, with false once the lifetime ends.</summary>
    public static Task<bool> ReadChannel(this ICacheEventsChannelService service, Lifetime lifetime) => service.CacheEventsChannel.WaitToReceiveAsync(lifetime);

    /// <summary>Takes every event that waits, in the order sent.</summary>
    public static IList<CacheEvent> GetAndClearEvents(this ICacheEventsChannelService service)
    {
      var result = new List<CacheEvent>();
      while (service.CacheEventsChannel.TryReceive(out var events))
        result.AddRange(events.Events);
      return result;
    }
  }
}
