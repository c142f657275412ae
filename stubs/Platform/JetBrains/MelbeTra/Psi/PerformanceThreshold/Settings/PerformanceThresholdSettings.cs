// Stand-in for the vendor platform's PerformanceThresholdSettings: the sizes of files past which
// the code model does not build a language's trees (by language; none is set by default).
using JetBrains.Application.Settings;

namespace JetBrains.MelbeTra.Psi.PerformanceThreshold.Settings
{
  [SettingsKey(typeof(WellKnownRootKeys.EnvironmentSettings), "Performance thresholds")]
  public class PerformanceThresholdSettings
  {
    [SettingsIndexedEntry("The size of a language's files past which their trees are not built")]
    public IIndexedEntry<string, int> BuildPsiFileSizeThreshold;
  }
}
