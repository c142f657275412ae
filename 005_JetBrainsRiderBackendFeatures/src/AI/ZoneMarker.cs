/*
 * Declares that the components in this namespace require the artificial intelligence zone.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.MelbeTra.Feature.Services.AI;

namespace JetBrains.Rider.Backend.Features.AI
{
  [ZoneMarker]
  public class ZoneMarker : IRequire<IArtificialIntelligenceZone> { }
}
