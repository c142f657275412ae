// Stand-in for the vendor platform's SolBuilderDuoViewSettings: how the build's tool window shows a
// build.
using JetBrains.Application.Settings;

namespace JetBrains.ProjectModel.Features.SolutionBuilders.Prototype
{
  [SettingsKey(typeof(WellKnownRootKeys.EnvironmentSettings), "Build view")]
  public class SolBuilderDuoViewSettings
  {
    [SettingsEntry(false, "Show full paths in the build's console")] public bool ShowFullPathsInConsole { get; set; }
    [SettingsEntry(false, "Show the build's progress in its tool window however the build goes")] public bool ShowBuildProgressInToolWindowDumb { get; set; }
  }
}
