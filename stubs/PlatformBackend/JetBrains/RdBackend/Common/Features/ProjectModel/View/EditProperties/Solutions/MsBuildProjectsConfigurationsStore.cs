// Stand-in for the vendor platform's store of the configurations of the solution's MSBuild projects:
// each configuration and platform that a project's file names (its `Configurations` and `Platforms`
// properties, as MSBuild evaluates them).
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.ProjectModel.ProjectsHost.MsBuild;
using JetBrains.ProjectModel.SolutionStructure.SolutionConfigurations;
using JetBrains.Util;

namespace JetBrains.RdBackend.Common.Features.ProjectModel.View.EditProperties.Solutions
{
  [SolutionComponent]
  public class MsBuildProjectsConfigurationsStore
  {
    public IReadOnlyList<ProjectConfigurationAndPlatform> GetConfigurationsAndPlatforms(IProjectMark projectMark)
    {
      var evaluation = MsBuildEvaluation.Evaluate(projectMark.Location.ToNativeFileSystemPath(), new[] { "Configurations", "Platforms" },
        Array.Empty<string>(), new Dictionary<string, string>());
      string[] Split(string name) => (evaluation.Properties.GetValueOrDefault(name) ?? "").Split(';', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
      return Split("Configurations").SelectMany(configuration => Split("Platforms").Select(platform => new ProjectConfigurationAndPlatform(configuration, platform))).ToList();
    }
  }
}
