// Stand-in for the vendor platform's GetSingleTargetFrameworkId: the one target framework of a
// project that builds for one.
using System.Linq;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.ProjectModel
{
  public static class ProjectSingleTargetFrameworkEx
  {
    public static TargetFrameworkId GetSingleTargetFrameworkId(this IProject project) => project.TargetFrameworkIds.Single();
  }
}
