// Stand-in for the vendor platform's AI-assistant zone.
using JetBrains.Application.BuildScript.Application.Zones;

namespace JetBrains.MelbeTra.Feature.Services.AI
{
  public interface IArtificialIntelligenceZone : IZone
  {
  }
}
