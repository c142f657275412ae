/*
 * Reports whether a project supports a dependencies folder. Every project qualifies except one
 * whose project file has the dcproj extension.
 */
namespace JetBrains.Rider.Backend.Features.Docker
{
  using JetBrains.Application;
  using JetBrains.ProjectModel;
  using JetBrains.RdBackend.Common.Features.ProjectModel.View.Appenders.DependenciesFolderProvider;
  using JetBrains.Util;

  [ShellComponent]
  public class DockerComposeDependenciesPolicy : IPolicy
  {
    public bool SupportDependencies(IProject project)
    {
      var projectFile = project.ProjectFile;
      // A project without a project file counts as supporting dependencies. The extension is
      // matched against "dcproj" with the file system's path string comparison rather than an
      // ordinal one.
      return projectFile == null || !projectFile.Location.ExtensionNoDot.Equals("dcproj", FileSystemDefinition.PathStringComparison);
    }
  }
}
