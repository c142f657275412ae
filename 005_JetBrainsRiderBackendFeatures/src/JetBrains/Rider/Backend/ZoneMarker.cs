/*
 * Declares that components in this namespace require the Rider feature zone.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Rider.Backend.Env;

namespace JetBrains.Rider.Backend
{
  [ZoneMarker]
  public class ZoneMarker : IRequire<IRiderFeatureZone>;
}
