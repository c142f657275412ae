// Stand-in for the vendor platform's EditorSettings: the settings of the editor's behaviour.
using JetBrains.Application.Settings;

namespace JetBrains.MelbeTra.Feature.Services.Editor
{
  [SettingsKey(typeof(WellKnownRootKeys.EnvironmentSettings), "Editor")]
  public class EditorSettings
  {
    [SettingsEntry(true, "Whether Tab selects the next code element")]
    public bool StructuralNavigationIsEnabled;
  }
}
