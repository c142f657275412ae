// Stand-in for the vendor platform's RoslynInitializedMonitor: whether the analyzer worker has
// started and loaded the solution (never here, as the worker program is not here).
using JetBrains.Collections.Viewable;
using JetBrains.ProjectModel;

namespace JetBrains.Roslyn.Host.Integration.Monitor
{
  [SolutionComponent]
  public class RoslynInitializedMonitor
  {
    public IViewableProperty<bool> Initialized { get; } = new ViewableProperty<bool>(false);
  }
}
