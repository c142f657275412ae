// Stand-in for the vendor platform's HotspotSessionBase: a hotspot session over its hotspots and context, which lives until
// it ends.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.Application.Threading;
using JetBrains.Lifetimes;

namespace JetBrains.MelbeTra.Feature.Services.LiveTemplates.Hotspots
{
  public abstract class HotspotSessionBase : IHotspotSession
  {
    private readonly LifetimeDefinition myLifetime = new();

    protected HotspotSessionBase(IEnumerable<HotspotInfo> hotspots, IHotspotSessionContext context, IThreading threading)
    {
      Hotspots = hotspots.ToList();
      Context = context;
    }

    public IReadOnlyList<HotspotInfo> Hotspots { get; }
    public IHotspotSessionContext Context { get; }
    public Lifetime Lifetime => myLifetime.Lifetime;
    public TerminationType? Termination { get; private set; }

    public void EndSession(TerminationType terminationType)
    {
      if (Termination != null) return;
      Termination = terminationType;
      myLifetime.Terminate();
    }

    public Task GoToNextHotspotAsync() => GoToNextHotspotInternalAsync(Task.CompletedTask);

    protected abstract Task GoToNextHotspotInternalAsync(Task taskToAwait);
  }
}
