// Stand-in for the vendor platform's SpellCheckingSettings: the spell checker's settings key: the user's words, one a line.
using JetBrains.Application.Settings;

namespace JetBrains.MelbeTra.Features.ReSpeller.Settings
{
  [SettingsKey(typeof(WellKnownRootKeys.EnvironmentSettings), "Spell checking")]
  public class SpellCheckingSettings
  {
    [SettingsEntry("", "The words that the spell checker takes as correct, one a line")]
    public string IgnoredWords;
  }
}
