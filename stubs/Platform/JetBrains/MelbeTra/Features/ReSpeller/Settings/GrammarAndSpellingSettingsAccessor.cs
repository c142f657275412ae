// Stand-in for the vendor platform's GrammarAndSpellingSettingsAccessor: the settings key of the spell and grammar checkers.
using JetBrains.Application.Settings;

namespace JetBrains.MelbeTra.Features.ReSpeller.Settings
{
  [SettingsKey(typeof(WellKnownRootKeys.EnvironmentSettings), "Grammar and spelling")]
  public class GrammarAndSpellingSettingsAccessor
  {
    [SettingsEntry(true, "Check grammar and spelling")] public bool Enabled { get; set; }
  }
}
