// Stand-in for the vendor platform's access to the container of the solution's projects host (here
// the solution's own container, which holds the host's components).
using JetBrains.Application.Components;

namespace JetBrains.ProjectModel.ProjectsHost.SolutionHost
{
  public static class ProjectsHostContainerEx
  {
    public static ISolution ProjectsHostContainer(this ISolution solution) => solution;
  }
}
