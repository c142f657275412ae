// Stand-in for the vendor platform's IHotspotContext: a hotspot as a macro sees it: its session's context.

namespace JetBrains.MelbeTra.Feature.Services.LiveTemplates.Hotspots
{
  public interface IHotspotContext
  {
    IHotspotSessionContext SessionContext { get; }
  }
}
