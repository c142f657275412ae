// Stand-in for the vendor platform's PdbNavigationSettings: whether navigation reads sources
// through the symbol files of compiled assemblies.
using JetBrains.Application.Settings;

namespace JetBrains.MelbeTra.Feature.Services.ExternalSources.Pdb
{
  [SettingsKey(typeof(WellKnownRootKeys.EnvironmentSettings), "Navigation through symbol files")]
  public class PdbNavigationSettings
  {
    [SettingsEntry(false, "Use the symbol files of compiled assemblies")] public bool UseSymbolFiles { get; set; }
    [SettingsEntry(true, "Download symbol files from remote locations")] public bool Download { get; set; }
    [SettingsEntry(false, "Private source links")] public bool SourceLinkV3 { get; set; }
  }
}
