// Stand-in for the vendor platform's IActitivityTimeTrackerFactory: makes the trackers that cut work into
// slices of a time budget.

namespace JetBrains.MelbeTra.Daemon.SolutionAnalysis
{
  public interface IActitivityTimeTrackerFactory
  {
    IActivityTimeTracker Create(int budgetMilliseconds);
  }
}
