// Stand-in for the vendor platform's AIAssistantOptions: the settings of the IDE's assistant that
// switch its inplace suggestions.
using JetBrains.Application.Settings;

namespace JetBrains.MelbeTra.Feature.Services.AI.Options
{
  [SettingsKey(typeof(WellKnownRootKeys.EnvironmentSettings), "AI assistant")]
  public class AIAssistantOptions
  {
    [SettingsEntry(true, "Suggest renames of a variable whose value changed")] public bool EnableSemanticRenameSuggestions { get; set; }
    [SettingsEntry(true, "Suggest changes of the comments of changed code")] public bool EnableCommentChangeSuggestions { get; set; }
    [SettingsEntry(true, "Suggest renames of a member whose signature changed")] public bool EnableMemberRenameSuggestions { get; set; }
    [SettingsEntry(true, "Suggest runs of the tests of a changed type")] public bool EnableTestRunSuggestions { get; set; }
  }
}
