/*
 * Declares that the components in this namespace require the feature zone named in IRequire.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Ijent;
using JetBrains.Rider.Backend.Env;

namespace JetBrains.Rider.Backend.Features.IisIntegration
{
  [ZoneMarker]
  public class ZoneMarker : IRequire<IRiderFeatureZone>
  {
  }
}
