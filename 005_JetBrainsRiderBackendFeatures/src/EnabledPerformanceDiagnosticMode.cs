/*
 * Reports performance diagnostic mode as on and logs that once at construction. It hides the
 * disabled implementation, but only in zones that enable diagnostic mode, internal visibility and
 * the Rider feature environment.
 */
using JetBrains.Application;
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.Components;
using JetBrains.RdBackend.Common.Features;
using JetBrains.Rider.Backend.Env;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features
{
  /// <summary>
  /// All three zones must be active for this component to load and replace the always-false one.
  /// </summary>
  [ZoneMarker(typeof(IPerformanceDiagnosticModeZone), typeof(IInternalVisibilityZone), typeof(IRiderFeatureEnvironmentZone))]
  [ShellComponent]
  public class EnabledPerformanceDiagnosticMode : IPerformanceDiagnosticMode, IHideImplementation<DisabledPerformanceDiagnosticMode>
  {
    public EnabledPerformanceDiagnosticMode(ILogger logger)
    {
      logger.Info("Performance diagnostic mode is on.");
    }

    public bool IsEnabled() => true;
  }
}
