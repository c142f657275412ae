// Stand-in for the vendor platform's TodoSettings: the settings of the TODO items.
using JetBrains.Application.Settings;

namespace JetBrains.MelbeTra.Feature.Services.TodoItems
{
  [SettingsKey(typeof(WellKnownRootKeys.EnvironmentSettings), "TODO items")]
  public class TodoSettings
  {
  }
}
