// Stand-in for the vendor platform's IActivityTimeTracker: whether a slice of work has spent its budget.

namespace JetBrains.MelbeTra.Daemon.SolutionAnalysis
{
  public interface IActivityTimeTracker
  {
    bool ShouldStop { get; }
  }
}
