// Stand-in for the vendor platform's IHotspotExpression: what computes the values that a hotspot offers.

namespace JetBrains.MelbeTra.Feature.Services.LiveTemplates.Hotspots
{
  public interface IHotspotExpression
  {
  }
}
