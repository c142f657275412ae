// Stand-in for the vendor platform's QuickListSettings: a quick list of file templates (the ones the
// IDE's "new file" menu offers first), one for each main scope, by the scope's quick-list id.
using JetBrains.Application.Settings;

namespace JetBrains.MelbeTra.Feature.Services.LiveTemplates.Settings
{
  [SettingsIndexedKey(typeof(LiveTemplatesSettings), "Quick list of file templates", typeof(GuidIndex))]
  public class QuickListSettings
  {
    [SettingsEntry("", "Name of the quick list")]
    public string Name;
  }
}
