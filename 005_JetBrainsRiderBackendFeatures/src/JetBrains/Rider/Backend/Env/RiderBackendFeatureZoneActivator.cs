using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.Environment;
using JetBrains.Application.Hosting;

namespace JetBrains.Rider.Backend.Env
{
  /// <summary>
  /// The product's feature zone activator: in the backend's own environment it picks the feature
  /// zones by product mode as its base does, whatever the command line.
  /// </summary>
  [ZoneActivator]
  [ZoneMarker]
  public class RiderBackendFeatureZoneActivator : RiderBackendFeatureZoneActivatorBase, IRequire<IRiderFeatureEnvironmentZone>
  {
    public RiderBackendFeatureZoneActivator(IProductCommandLine commandLine) : base(commandLine)
    {
    }
  }
}
