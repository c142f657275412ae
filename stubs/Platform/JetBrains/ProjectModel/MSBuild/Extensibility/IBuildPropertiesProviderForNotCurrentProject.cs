// Stand-in for the vendor platform's IBuildPropertiesProviderForNotCurrentProject: properties that a
// build passes to the projects it builds beside the run configuration's project.
using System.Collections.Generic;
using JetBrains.ProjectModel.Features.SolutionBuilders;
using JetBrains.ProjectModel.MSBuild.Models;

namespace JetBrains.ProjectModel.MSBuild.Extensibility
{
  public interface IBuildPropertiesProviderForNotCurrentProject
  {
    MsBuildProperties TryGetProjectProperties(IProject project, IReadOnlySet<IProject> allProjectsToBuild,
      IReadOnlyDictionary<string, string> existingProperties, RunConfigurationOverride runConfigurationOverride, bool isConsoleBuild);
  }
}
