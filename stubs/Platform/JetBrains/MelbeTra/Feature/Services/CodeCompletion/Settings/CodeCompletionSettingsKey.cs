// Stand-in for the vendor platform's CodeCompletionSettingsKey: the settings of code completion.
using JetBrains.Application.Settings;

namespace JetBrains.MelbeTra.Feature.Services.CodeCompletion.Settings
{
  [SettingsKey(typeof(WellKnownRootKeys.EnvironmentSettings), "Code completion settings")]
  public class CodeCompletionSettingsKey
  {
    [SettingsEntry(true, "Replace keywords with templates")]
    public bool ReplaceKeywordsWithTemplates;
  }
}
