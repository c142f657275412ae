// Stand-in for the vendor platform's GeneratedCodeSettingsKey: the masks of the files, and the names
// of the code regions, that hold generated code (each kept as its own index).
using JetBrains.Application.Settings;

namespace JetBrains.MelbeTra.Psi.GeneratedCode.Settings
{
  [SettingsKey(typeof(WellKnownRootKeys.EnvironmentSettings), "Generated code")]
  public class GeneratedCodeSettingsKey
  {
    [SettingsIndexedEntry("The masks of the files that hold generated code")]
    public IIndexedEntry<string, string> GeneratedFileMasks;

    [SettingsIndexedEntry("The names of the code regions that hold generated code")]
    public IIndexedEntry<string, string> GeneratedCodeRegions;
  }
}
