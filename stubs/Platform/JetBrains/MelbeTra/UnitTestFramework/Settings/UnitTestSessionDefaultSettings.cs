// Stand-in for the vendor platform's UnitTestSessionDefaultSettings: what a new unit-test session
// starts with.
using JetBrains.Application.Settings;

namespace JetBrains.MelbeTra.UnitTestFramework.Settings
{
  [SettingsKey(typeof(UnitTestingSettings), "Unit-test session defaults")]
  public class UnitTestSessionDefaultSettings
  {
    [SettingsEntry(10000, "The lines of a test's output that a session keeps")] public int OutputLineNumberLimit { get; set; }
    [SettingsEntry(false, "Show the session when a run starts")] public bool ActivateOnRun { get; set; }
  }
}
