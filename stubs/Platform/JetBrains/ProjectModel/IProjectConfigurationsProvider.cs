// Stand-in for the vendor platform's IProjectConfigurationsProvider: the configurations of a project
// that the solution's configurations build.
using System.Collections.Generic;
using JetBrains.ProjectModel.SolutionStructure.SolutionConfigurations;

namespace JetBrains.ProjectModel
{
  public interface IProjectConfigurationsProvider
  {
    IReadOnlyList<IProjectConfigurationAndPlatform> GetProjectConfigurations(IProject project);
    IReadOnlyList<string> GetProjectConfigurationNames(IProject project);
  }
}
