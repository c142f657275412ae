// Stand-in for the vendor platform's ExcludedFilesSettingsKey: the solution's files and folders that
// hold generated code (by their persistent ids or paths).
using JetBrains.Application.Settings;

namespace JetBrains.MelbeTra.Psi.GeneratedCode
{
  [SettingsKey(typeof(WellKnownRootKeys.EnvironmentSettings), "Excluded files")]
  public class ExcludedFilesSettingsKey
  {
    [SettingsIndexedEntry("The files and folders that hold generated code")]
    public IIndexedEntry<string, string> GeneratedFilesAndFolders;
  }
}
