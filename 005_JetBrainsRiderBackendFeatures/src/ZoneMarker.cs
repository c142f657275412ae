/*
 * Requires the Rider feature zone and the Rider product environment zone before this namespace's
 * components load.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Rider.Backend.Env;
using JetBrains.Rider.Backend.Product;

namespace JetBrains.Rider.Backend.Features 
{               
  [ZoneMarker]
  public class ZoneMarker : IRequire<IRiderFeatureZone>, IRequire<IRiderProductEnvironmentZone>
  {
  }
}
