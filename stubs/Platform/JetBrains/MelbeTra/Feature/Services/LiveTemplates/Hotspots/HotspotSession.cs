// Stand-in for the vendor platform's HotspotSession: the hotspots of a live template being filled in,
// each with the ranges of the document that it drives.
using System.Collections.Generic;
using JetBrains.Util;

namespace JetBrains.MelbeTra.Feature.Services.LiveTemplates.Hotspots
{
  public class HotspotSession
  {
    public List<HotspotMarker> AllDriverMarkers { get; } = new List<HotspotMarker>();

    public sealed class HotspotMarker
    {
      public HotspotMarker(TextRange range) { Range = range; }
      public TextRange Range { get; }
    }
  }
}
