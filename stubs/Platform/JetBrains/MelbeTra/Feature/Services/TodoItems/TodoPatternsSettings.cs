// Stand-in for the vendor platform's TodoPatternsSettings: one pattern of TODO items, by a GUID index: its regular expression, what it matches and how its items show.
using System.Drawing;
using JetBrains.Application.Settings;

namespace JetBrains.MelbeTra.Feature.Services.TodoItems
{
  [SettingsIndexedKey(typeof(TodoSettings), "A pattern of TODO items", typeof(GuidIndex))]
  public class TodoPatternsSettings
  {
    [SettingsEntry("", "Name")] public string Name;
    [SettingsEntry("", "Regular expression")] public string Pattern;
    [SettingsEntry("", "Link pattern")] public string UrlPattern;
    [SettingsEntry(false, "Case sensitive")] public bool CaseSensitive;
    [SettingsEntry(true, "Match comments")] public bool MatchComments;
    [SettingsEntry(false, "Match strings")] public bool MatchStrings;
    [SettingsEntry(false, "Match identifiers")] public bool MatchIdentifiers;
    [SettingsEntry(null, "Color")] public Color Color;
    [SettingsEntry(TodoIconStyle.DevensEye, "Icon")] public TodoIconStyle TodoIconStyle;
  }
}
