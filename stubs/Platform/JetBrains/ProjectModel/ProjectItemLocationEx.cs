// Stand-in for the vendor platform's helpers of project files that stand in several projects: the
// best of the project files at one location (one of a project that is not a shared project).
using System.Collections.Generic;
using System.Linq;

namespace JetBrains.ProjectModel
{
  public static class ProjectItemLocationEx
  {
    public static IProjectFile SelectBestProjectFile(this IEnumerable<IProjectFile> projectFiles)
    {
      var files = projectFiles.ToList();
      return files.FirstOrDefault(file => file.GetProject() is { } project && !project.IsSharedProject()) ?? files.FirstOrDefault();
    }
  }
}
