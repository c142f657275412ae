// Stand-in for the vendor platform's ExternalSourcesSettings: the settings of navigation to the code
// of compiled libraries.
using JetBrains.Application.Settings;

namespace JetBrains.MelbeTra.Feature.Services.ExternalSource
{
  [SettingsKey(typeof(WellKnownRootKeys.EnvironmentSettings), "Navigation to compiled code")]
  public class ExternalSourcesSettings
  {
    [SettingsEntry(false, "Show the non-public items of compiled code in go to results")] public bool ShowNonPublicCompiledElementsInGoto { get; set; }
  }
}
