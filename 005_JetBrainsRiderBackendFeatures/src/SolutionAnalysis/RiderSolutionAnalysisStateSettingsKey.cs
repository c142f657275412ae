/*
 * Declares a settings key under the housekeeping root that holds one boolean entry,
 * HaveEnabledOnce, which reads as false until true is stored.
 */
using JetBrains.Application.Settings;
using JetBrains.Rider.Backend.Resources;

namespace JetBrains.Rider.Backend.Features.SolutionAnalysis
{
  [SettingsKey(typeof(WellKnownRootKeys.HousekeepingSettings), typeof(Strings), "RiderSolutionAnalysisSettingsSettingDescription")]
  public class RiderSolutionAnalysisStateSettingsKey
  {
    [SettingsEntry(false, typeof(Strings), "TrueIfSWEAWasEnabledOnFirstSolutionLoadSettingDescription")]
    public bool HaveEnabledOnce;
  }
}
