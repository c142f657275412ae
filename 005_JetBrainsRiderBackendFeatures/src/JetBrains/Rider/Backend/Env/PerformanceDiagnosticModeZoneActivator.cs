/*
 * Enables the performance diagnostic mode zone whenever the UnitTests command-line key is absent,
 * which is the exact inverse of the internal testing activator.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.Environment;
using JetBrains.Application.Hosting;

namespace JetBrains.Rider.Backend.Env
{
  [ZoneActivator]
  [ZoneMarker]
  public class PerformanceDiagnosticModeZoneActivator : IActivateDynamic<IPerformanceDiagnosticModeZone>, IRequire<IRiderFeatureEnvironmentZone>
  {
    private readonly bool myIsUnitTests;

    public PerformanceDiagnosticModeZoneActivator(IProductCommandLine commandLine)
    {
      myIsUnitTests = commandLine != null && commandLine.IsKeyDefined("UnitTests");
    }

    bool IActivateDynamic<IPerformanceDiagnosticModeZone>.ActivatorEnabled()
    {
      // Inverted check, so a null command line or one without UnitTests turns the zone on.
      return !myIsUnitTests;
    }
  }
}
