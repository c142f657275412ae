// Stand-in for the vendor platform's CompletionZoneMarker: the zone of the AI assistant's C# code, the
// C# language's zone.
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.MelbeTra.Psi.CSharp;

namespace JetBrains.MelbeTra.Feature.Services.AI.CSharp.Context
{
  public static class CompletionZoneMarker
  {
    public static readonly ZonePart Instance = ZonePart.Of(typeof(ILanguageCSharpZone));
  }
}
