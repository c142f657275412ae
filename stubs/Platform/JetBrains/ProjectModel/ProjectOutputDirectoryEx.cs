// Stand-in for the vendor platform's output directory of a project: the folder of its output file
// for one target framework.
using JetBrains.Util;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.ProjectModel
{
  public static class ProjectOutputDirectoryEx
  {
    public static VirtualFileSystemPath GetOutputDirectory(this IProject project, TargetFrameworkId targetFrameworkId)
    {
      var outputFile = project.GetOutputFilePath(targetFrameworkId);
      return outputFile.IsEmpty ? null : outputFile.Directory;
    }
  }
}
