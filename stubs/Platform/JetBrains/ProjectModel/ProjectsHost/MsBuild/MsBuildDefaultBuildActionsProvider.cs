// Stand-in for the vendor platform's MsBuildDefaultBuildActionsProvider: the build actions that the
// IDE offers for the files of a kind of project.
using System.Collections.Generic;
using JetBrains.ProjectModel.Properties;

namespace JetBrains.ProjectModel.ProjectsHost.MsBuild
{
  public abstract class MsBuildDefaultBuildActionsProvider
  {
    public abstract bool IsApplicable(IProjectProperties projectProperties);
    public abstract IEnumerable<BuildAction> DefaultBuildActions { get; }
  }
}
