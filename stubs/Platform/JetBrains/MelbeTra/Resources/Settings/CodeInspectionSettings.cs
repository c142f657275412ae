// Stand-in for the vendor platform's CodeInspectionSettings: the settings key that the code
// inspections' settings (and those of features beside them) hang under.
using JetBrains.Application.Settings;

namespace JetBrains.MelbeTra.Resources.Settings
{
  [SettingsKey(typeof(WellKnownRootKeys.EnvironmentSettings), "Code inspection")]
  public class CodeInspectionSettings
  {
  }
}
