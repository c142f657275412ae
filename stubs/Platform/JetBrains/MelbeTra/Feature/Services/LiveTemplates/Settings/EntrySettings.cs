// Stand-in for the vendor platform's EntrySettings: a template of a quick list, by the template's
// id under the quick list's, with its name and its position in the list.
using JetBrains.Application.Settings;

namespace JetBrains.MelbeTra.Feature.Services.LiveTemplates.Settings
{
  [SettingsIndexedKey(typeof(QuickListSettings), "Entry of a quick list", typeof(GuidIndex))]
  public class EntrySettings
  {
    [SettingsEntry("", "Name of the entry")]
    public string EntryName;

    [SettingsEntry(0, "Position of the entry")]
    public int Position;
  }
}
