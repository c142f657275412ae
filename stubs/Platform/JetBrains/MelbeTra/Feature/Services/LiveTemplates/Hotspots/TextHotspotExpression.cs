// Stand-in for the vendor platform's TextHotspotExpression: a hotspot's values given as texts.
using JetBrains.MelbeTra.Feature.Services.Lookup;

namespace JetBrains.MelbeTra.Feature.Services.LiveTemplates.Hotspots
{
  public class TextHotspotExpression : IHotspotExpression
  {
    public TextHotspotExpression(string[] texts, LookupFocusBehaviour focusBehaviour)
    {
      Texts = texts;
      FocusBehaviour = focusBehaviour;
    }

    public string[] Texts { get; }
    public LookupFocusBehaviour FocusBehaviour { get; }
  }
}
