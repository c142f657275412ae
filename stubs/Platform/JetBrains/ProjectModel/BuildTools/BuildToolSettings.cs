// Stand-in for the vendor platform's BuildToolSettings: the settings of the toolset that builds
// and runs projects (paths chosen by the user; empty means detected).
using JetBrains.Application.Settings;
using JetBrains.ProjectModel.Settings.Schema;

namespace JetBrains.ProjectModel.BuildTools
{
  [SettingsKey(typeof(BuildSettings), "Build tool settings")]
  public class BuildToolSettings
  {
    [SettingsEntry("", "The .NET command-line host")] public string DotNetCliExePath { get; set; }
    [SettingsEntry("", "The Mono executable")] public string MonoExePath { get; set; }
    [SettingsEntry("", "A custom MSBuild")] public string CustomBuildToolPath { get; set; }
    [SettingsEntry(true, "Download the .NET SDK that the solution needs")] public bool AutoDownloadSdk { get; set; }
  }
}
