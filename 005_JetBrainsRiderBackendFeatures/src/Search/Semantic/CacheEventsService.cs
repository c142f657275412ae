/*
 * Forwards each batch of cache events to an async channel, which consumers read through
 * CacheEventsChannel, and adds the batch size to the injected counter under the batch's cache
 * type.
 */
using JetBrains.Application.Parts;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Psi.Caches.SearchSymbolsCache;
using JetBrains.MelbeTra.Psi.Caches.SearchSymbolsCache.CacheEventsCounter;
using JetBrains.Threading;
namespace JetBrains.Rider.Backend.Features.Search.Semantic;

[SolutionComponent(Instantiation.DemandAnyThreadUnsafe)]
public class CacheEventsService : ICacheEventsChannelService, ICacheEventsService
{
    private readonly AsyncChannel<CacheEvents> myEventChannel;
    private readonly ICacheEventsCounter myCacheEventsCounter;

    public CacheEventsService(ICacheEventsCounter cacheEventsCounter)
    {
        myEventChannel = new AsyncChannel<CacheEvents>(Lifetime.Eternal, int.MaxValue);
        myCacheEventsCounter = cacheEventsCounter;
    }
    public void ProcessEvents(CacheEvents events)
    {
        // The send is not awaited, so ProcessEvents returns without waiting for a reader, and the
        // counter update below runs regardless of the send's outcome.
        TaskEx.NoAwait(myEventChannel.SendAsync(events));
        myCacheEventsCounter.Update(events.Type, events.Events.Count);
    }
    public AsyncChannel<CacheEvents> CacheEventsChannel => myEventChannel;
}
