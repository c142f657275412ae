// Stand-in for the vendor platform's IProjectModelMonitor: whether the solution's projects are loaded.
using JetBrains.Collections.Viewable;

namespace JetBrains.ProjectModel.ProjectsHost.SolutionHost
{
  public interface IProjectModelMonitor
  {
    IViewableProperty<bool> Ready { get; }
  }
}
