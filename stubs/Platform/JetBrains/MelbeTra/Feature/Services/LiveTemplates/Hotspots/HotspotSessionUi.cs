// Stand-in for the vendor platform's HotspotSessionUi: a hotspot session as an editor shows it.
namespace JetBrains.MelbeTra.Feature.Services.LiveTemplates.Hotspots
{
  public class HotspotSessionUi
  {
    public HotspotSessionUi(HotspotSession hotspotSession) { HotspotSession = hotspotSession; }
    public HotspotSession HotspotSession { get; }
  }
}
