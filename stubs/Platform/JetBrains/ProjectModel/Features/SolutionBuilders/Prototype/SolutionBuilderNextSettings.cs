// Stand-in for the vendor platform's SolutionBuilderNextSettings: what a build of the solution does
// beside building.
using JetBrains.Application.Settings;

namespace JetBrains.ProjectModel.Features.SolutionBuilders.Prototype
{
  [SettingsKey(typeof(WellKnownRootKeys.EnvironmentSettings), "Solution builder's build")]
  public class SolutionBuilderNextSettings
  {
    [SettingsEntry(true, "Restore NuGet packages before a build")] public bool ShouldRestoreNugetPackages { get; set; }
    [SettingsEntry(false, "Log the build to a file")] public bool LogToFile { get; set; }
  }
}
