// Stand-in for the vendor platform's IHotspotSession: a live template being filled in, hotspot by hotspot.
using JetBrains.Lifetimes;

namespace JetBrains.MelbeTra.Feature.Services.LiveTemplates.Hotspots
{
  public interface IHotspotSession
  {
    IHotspotSessionContext Context { get; }
    Lifetime Lifetime { get; }
    void EndSession(TerminationType terminationType);
  }
}
