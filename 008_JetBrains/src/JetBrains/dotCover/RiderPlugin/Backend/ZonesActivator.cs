using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.Environment;
using JetBrains.dotCover.Workspace;
using JetBrains.Rider.Backend.Env;

namespace JetBrains.dotCover.RiderPlugin.Backend
{
  /// <summary>
  /// Turns on, in the IDE's backend, the coverage of the unit tests that the IDE runs (and with it
  /// the coverage features' zone).
  /// </summary>
  [ZoneActivator]
  [ZoneMarker]
  public class ZonesActivator : IActivate<IDotCoverUnitTestingZone>, IRequire<IRiderFeatureEnvironmentZone>
  {
  }
}
