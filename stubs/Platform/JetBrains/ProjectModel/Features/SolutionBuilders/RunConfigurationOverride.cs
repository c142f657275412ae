// Stand-in for the vendor platform's RunConfigurationOverride: the project, target framework and
// runtime identifier that a build for a deployment takes in place of the selected run configuration.
using JetBrains.Util;

namespace JetBrains.ProjectModel.Features.SolutionBuilders
{
  public sealed class RunConfigurationOverride
  {
    public RunConfigurationOverride(VirtualFileSystemPath projectFilePath, string targetFramework, string runtimeIdentifier)
    {
      ProjectFilePath = projectFilePath;
      TargetFramework = targetFramework;
      RuntimeIdentifier = runtimeIdentifier;
    }

    public VirtualFileSystemPath ProjectFilePath { get; }
    public string TargetFramework { get; }
    public string RuntimeIdentifier { get; }
  }
}
