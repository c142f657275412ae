// Stand-in for the vendor platform's project model monitor: the stand-in project model reads the
// projects of a solution as it opens, so they are loaded once the solution is open.
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;

namespace JetBrains.ProjectModel.ProjectsHost.SolutionHost
{
  [SolutionComponent]
  public class ProjectModelMonitor : IProjectModelMonitor
  {
    public ProjectModelMonitor(Lifetime lifetime, ISolution solution, SolutionsManager solutionsManager)
    {
      solutionsManager.RealSolution.Advise(lifetime, opened => { if (opened == solution) Ready.Value = true; });
    }

    public IViewableProperty<bool> Ready { get; } = new ViewableProperty<bool>(false);
  }
}
