// Stand-in for the vendor platform's SolutionWatchdogSettingsKey: the settings of the watchdog of
// closed solutions: whether it runs, by default or as overridden.
using JetBrains.Application.Settings;

namespace JetBrains.ProjectModel.SolutionWatchdog
{
  [SettingsKey(typeof(WellKnownRootKeys.EnvironmentSettings), "Solution watchdog")]
  public class SolutionWatchdogSettingsKey
  {
    [SettingsEntry(SolutionWatchdogOverride.Default, "Whether the watchdog of closed solutions runs")]
    public SolutionWatchdogOverride EnableOverride;
  }
}
