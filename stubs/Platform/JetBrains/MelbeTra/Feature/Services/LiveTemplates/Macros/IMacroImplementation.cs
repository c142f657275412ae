// Stand-in for the vendor platform's IMacroImplementation: a macro with its arguments, which computes a hotspot's items.
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Hotspots;

namespace JetBrains.MelbeTra.Feature.Services.LiveTemplates.Macros
{
  public interface IMacroImplementation
  {
    HotspotItems GetLookupItems(HotspotContext context);
  }
}
