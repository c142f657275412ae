// Stand-in for the vendor platform's ISolutionConfigurationAndPlatformStore: the configurations of the
// solution and those of each project that they build.
using System.Collections.Generic;
using JetBrains.ProjectModel.SolutionStructure.SolutionDefinitions;

namespace JetBrains.ProjectModel.SolutionStructure.SolutionConfigurations
{
  public interface ISolutionConfigurationAndPlatformStore
  {
    IReadOnlyList<SolutionConfigurationAndPlatform> ConfigurationsAndPlatforms { get; }

    IEnumerable<IProjectConfigurationAndPlatform> GetAllForProject(ProjectDefinition project);
  }
}
