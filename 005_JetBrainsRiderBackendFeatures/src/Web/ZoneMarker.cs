/*
 * Places the Web features in the Rider feature zone.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Rider.Backend.Env;

namespace JetBrains.Rider.Backend.Features.Web
{
  [ZoneMarker]
  public class ZoneMarker : IRequire<IRiderFeatureZone> {}
}
