/*
 * Marks this namespace's components as requiring the Rider feature zone.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Rider.Backend.Env;


namespace JetBrains.Rider.Backend.Features.DeploymentHost
{
  [ZoneMarker]
  public class ZoneMarker:IRequire<IRiderFeatureZone>
  {

  }
}
