// Stand-in for the vendor platform's HotspotSession: the hotspots of a live template being filled in,
// each with the ranges of the document that it drives.
using System.Collections.Generic;
using JetBrains.Util;

namespace JetBrains.MelbeTra.Feature.Services.LiveTemplates.Hotspots
{
  public class HotspotSession : IHotspotSession
  {
    public IHotspotSessionContext Context { get; init; }
    public JetBrains.Lifetimes.Lifetime Lifetime { get; init; } = JetBrains.Lifetimes.Lifetime.Eternal;

    /// <summary>Ends the session (the IDE's editor runs it; nothing is kept here).</summary>
    public void EndSession(TerminationType terminationType) { }

    public List<HotspotMarker> AllDriverMarkers { get; } = new List<HotspotMarker>();

    public sealed class HotspotMarker
    {
      public HotspotMarker(TextRange range) { Range = range; }
      public TextRange Range { get; }
    }
  }
}
