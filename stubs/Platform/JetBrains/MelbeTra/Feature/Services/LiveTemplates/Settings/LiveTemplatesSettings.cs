// Stand-in for the vendor platform's LiveTemplatesSettings: the settings key of the templates (live
// templates, surround templates and file templates) and their quick lists.
using JetBrains.Application.Settings;

namespace JetBrains.MelbeTra.Feature.Services.LiveTemplates.Settings
{
  [SettingsKey(typeof(WellKnownRootKeys.EnvironmentSettings), "Templates")]
  public class LiveTemplatesSettings
  {
  }
}
