// Stand-in for the vendor platform's ActitivityTimeTrackerFactory: trackers on the clock, each from its creation.
using System.Diagnostics;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Daemon.SolutionAnalysis
{
  /// <summary>
  /// Each tracker's stopwatch starts when the tracker is created, and ShouldStop turns true once
  /// the elapsed milliseconds reach the budget.
  /// </summary>
  [SolutionComponent]
  public class ActitivityTimeTrackerFactory : IActitivityTimeTrackerFactory
  {
    public IActivityTimeTracker Create(int budgetMilliseconds) => new Tracker(budgetMilliseconds);

    private sealed class Tracker : IActivityTimeTracker
    {
      private readonly Stopwatch myStopwatch = Stopwatch.StartNew();
      private readonly int myBudgetMilliseconds;

      public Tracker(int budgetMilliseconds) { myBudgetMilliseconds = budgetMilliseconds; }

      public bool ShouldStop => myStopwatch.ElapsedMilliseconds >= myBudgetMilliseconds;
    }
  }
}
