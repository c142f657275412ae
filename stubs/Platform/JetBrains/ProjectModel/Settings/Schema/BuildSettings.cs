// Stand-in for the vendor platform's BuildSettings: the settings key that build settings hang
// under.
using JetBrains.Application.Settings;

namespace JetBrains.ProjectModel.Settings.Schema
{
  [SettingsKey(typeof(WellKnownRootKeys.EnvironmentSettings), "Build settings")]
  public class BuildSettings
  {
  }
}
