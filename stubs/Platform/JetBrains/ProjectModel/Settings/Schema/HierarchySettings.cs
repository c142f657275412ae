// Stand-in for the vendor platform's HierarchySettings: the settings key that settings kept per
// layer of the settings hierarchy hang under.
using JetBrains.Application.Settings;

namespace JetBrains.ProjectModel.Settings.Schema
{
  [SettingsKey(typeof(WellKnownRootKeys.EnvironmentSettings), "Hierarchy settings")]
  public class HierarchySettings
  {
  }
}
