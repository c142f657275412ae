// Stand-in for the vendor platform's HotspotSessionExecutor: the hotspot session (a live template
// being filled in) that runs for a client, if any.
using System.Collections.Concurrent;
using JetBrains.Rd;

namespace JetBrains.MelbeTra.Feature.Services.LiveTemplates.Hotspots
{
  public class HotspotSessionExecutor
  {
    private static readonly ConcurrentDictionary<ClientId, HotspotSessionExecutor> ourExecutors = new ConcurrentDictionary<ClientId, HotspotSessionExecutor>();

    public static HotspotSessionExecutor InstanceForCurrentClient => ourExecutors.GetOrAdd(ClientId.Current, _ => new HotspotSessionExecutor());

    public HotspotSessionUi CurrentSession { get; set; }
  }
}
