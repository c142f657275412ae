/*
 * Marks the components in this namespace as requiring the Rider feature zone.
 */
using JetBrains.Annotations;
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Rider.Backend.Env;

namespace JetBrains.Rider.Backend.Features.NuGet
{
  [ZoneMarker]
  public class ZoneMarker : IRequire<IRiderFeatureZone>
  {
  }
}
