// Stand-in for the vendor platform's IMsBuildCustomPropertiesProvider: properties that a build of
// the solution's projects passes to MSBuild. It holds the members of two versions of the platform
// (a provider implements those of its own version; the others answer nothing).
using System.Collections.Generic;
using JetBrains.ProjectModel.Features.SolutionBuilders;
using JetBrains.ProjectModel.MSBuild.Models;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.ProjectModel.MSBuild.Extensibility
{
  public interface IMsBuildCustomPropertiesProvider
  {
    IReadOnlyDictionary<string, string> GetGlobalProperties() => null;
    IReadOnlyDictionary<string, string> GetProjectProperties(IProject project, IReadOnlyDictionary<string, string> contextProperties, bool isBuildBeforeDeploy) => null;

    /// <summary>The order of the providers: one of a higher priority sets a property last.</summary>
    int Priority => 0;
    IReadOnlyDictionary<string, string> GetGlobalProperties(IReadOnlyCollection<TargetFrameworkId> targetFrameworkIds) => null;
    MsBuildProperties TryGetProjectProperties(IProject project, IReadOnlyDictionary<string, string> existingProperties,
      RunConfigurationOverride runConfigurationOverride, BuildPurpose buildPurpose, bool isConsoleBuild, bool buildsWholeSolution) => null;
  }
}
