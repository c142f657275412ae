/*
 * Enables the internal testing zone only when the product command line defines the UnitTests key.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.Environment;
using JetBrains.Application.Hosting;

namespace JetBrains.Rider.Backend.Env
{
  [ZoneActivator]
  [ZoneMarker]
  public class InternalTestingZoneActivator : IActivateDynamic<IInternalTestingZone>, IRequire<IRiderFeatureEnvironmentZone>
  {
    private readonly bool myIsUnitTests;

    public InternalTestingZoneActivator(IProductCommandLine commandLine)
    {
      // A null command line counts as no key. The flag is read once here and never changes.
      myIsUnitTests = commandLine != null && commandLine.IsKeyDefined("UnitTests");
    }

    bool IActivateDynamic<IInternalTestingZone>.ActivatorEnabled()
    {
      return myIsUnitTests;
    }
  }
}
