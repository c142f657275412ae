/*
 * Declares that the components in this namespace require the Rider feature zone.
 */
using JetBrains.Application;
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Rider.Backend.Env;

namespace JetBrains.Rider.Backend.Features.ProjectModel.Xamarin
{
  [ZoneMarker]
  public class ZoneMarker : IRequire<IRiderFeatureZone>
  {
  }
}
