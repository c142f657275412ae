/*
 * Declarative activator with no code: under the Rider feature environment zone it activates the
 * PSI language, code editing and Rider feature zones, and deactivates the zone replaceable by the
 * IntelliJ platform.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.Environment;
using JetBrains.MelbeTra.Feature.Services;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Resources.Shell;

namespace JetBrains.Rider.Backend.Env
{
  [ZoneActivator]
  [ZoneMarker]
  public class ZonesActivator : IActivate<IPsiLanguageZone>, IDeactivate<ReplaceableByIntelliJPlatformZone>,
    IActivate<ICodeEditingZone>, IActivate<IRiderFeatureZone>, IRequire<IRiderFeatureEnvironmentZone>
  {
  }
}
