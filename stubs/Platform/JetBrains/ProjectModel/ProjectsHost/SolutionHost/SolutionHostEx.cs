// Stand-in for the vendor platform's helper that gives the container of the solution's projects
// host (here the solution's own container, which holds the host's components).
using JetBrains.Application.Components;

namespace JetBrains.ProjectModel.ProjectsHost.SolutionHost
{
  public static class SolutionHostEx
  {
    public static IComponentContainer ProjectsHostContainer(this ISolution solution) => solution;
  }
}
