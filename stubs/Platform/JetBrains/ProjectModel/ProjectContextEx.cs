// Stand-in for the vendor platform's helper that gives a project's current target framework, the
// one that its solution's project context keeps for it.
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.ProjectModel
{
  public static class ProjectContextEx
  {
    public static TargetFrameworkId GetCurrentTargetFrameworkId(this IProject project) =>
      project.GetSolution().GetComponent<ProjectContext>().GetCurrentTargetFrameworkId(project, out _);
  }
}
