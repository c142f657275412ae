// Stand-in for the vendor platform's ISolutionEventsTracker: tells the solution's watchdog when the
// IDE has closed a solution.
using JetBrains.DataFlow;

namespace JetBrains.ProjectModel.SolutionWatchdog
{
  public interface ISolutionEventsTracker
  {
    ISimpleSignal AfterCloseSolution { get; }
  }
}
