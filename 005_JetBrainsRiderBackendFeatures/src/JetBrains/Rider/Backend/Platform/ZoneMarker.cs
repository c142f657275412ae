/*
 * Declares that this namespace's zone requires the Rider platform zone.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Rider.Backend.Env;

namespace JetBrains.Rider.Backend.Platform
{
  [ZoneMarker]
  public class ZoneMarker : IRequire<IRiderPlatformZone>
  {
  }
}
