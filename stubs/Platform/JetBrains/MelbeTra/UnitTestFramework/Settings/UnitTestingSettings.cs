// Stand-in for the vendor platform's UnitTestingSettings: the unit-test runner's settings.
using JetBrains.Application.Settings;
using JetBrains.MelbeTra.UnitTestFramework.Execution;
using JetBrains.ProjectModel.Settings.Schema;

namespace JetBrains.MelbeTra.UnitTestFramework.Settings
{
  [SettingsKey(typeof(HierarchySettings), "Unit testing")]
  public class UnitTestingSettings
  {
    [SettingsEntry(false, "Wrap long lines in a session's output")] public bool WrapLongLinesInUnitTestSessionOutput { get; set; }
    [SettingsEntry(true, "Notify when a run finishes")] public bool ShowNotificationOnFinish { get; set; }
    [SettingsEntry(ShadowCopyOption.Enabled, "Run tests from a copy of their assemblies")] public ShadowCopyOption ShadowCopy2 { get; set; }
  }
}
