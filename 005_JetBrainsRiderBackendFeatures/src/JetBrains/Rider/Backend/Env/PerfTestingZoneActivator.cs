/*
 * Enables the performance testing zone only when the product command line defines the PerfTests
 * key.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.Environment;
using JetBrains.Application.Hosting;

namespace JetBrains.Rider.Backend.Env
{
  [ZoneActivator]
  [ZoneMarker]
  public class PerfTestingZoneActivator : IActivateDynamic<IPerfTestingZone>, IRequire<IRiderFeatureEnvironmentZone>
  {
    private readonly bool myIsPerfTests;

    public PerfTestingZoneActivator(IProductCommandLine commandLine)
    {
      // A null command line counts as absent. The result is fixed at construction.
      myIsPerfTests = commandLine != null && commandLine.IsKeyDefined("PerfTests");
    }

    bool IActivateDynamic<IPerfTestingZone>.ActivatorEnabled()
    {
      return myIsPerfTests;
    }
  }
}
