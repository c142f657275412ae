// Stand-in for the vendor platform's SolutionHostSync: the state of the solution's projects, here
// the projects that could not be loaded.
using JetBrains.Collections.Viewable;

namespace JetBrains.ProjectModel.ProjectsHost.SolutionHost.Impl
{
  [SolutionComponent]
  public class SolutionHostSync
  {
    public IViewableSet<UnloadedProject> UnloadedProjects { get; } = new ViewableSet<UnloadedProject>();
  }
}
