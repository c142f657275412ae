// Stand-in for the vendor platform's MatchingBraceHighlightingSettings: the settings of the
// highlighting of matching braces.
using JetBrains.Application.Settings;

namespace JetBrains.MelbeTra.Feature.Services.MatchingBrace
{
  [SettingsKey(typeof(WellKnownRootKeys.EnvironmentSettings), "Matching brace highlighting settings")]
  public class MatchingBraceHighlightingSettings
  {
    [SettingsEntry(BraceMatchingPosition.AfterLeftBrace_BeforeRightBrace, "Where the matching brace is highlighted")]
    public BraceMatchingPosition Position;
  }
}
