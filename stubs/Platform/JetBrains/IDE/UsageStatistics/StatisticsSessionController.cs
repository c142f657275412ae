// Stand-in for the vendor platform's StatisticsSessionController: ends the session of the usage
// statistics when the solution closes.
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.UsageStatistics;

namespace JetBrains.IDE.UsageStatistics
{
  [SolutionComponent]
  public class StatisticsSessionController
  {
    public StatisticsSessionController(Lifetime lifetime, ActivityTracking activityTracking) =>
      lifetime.OnTermination(activityTracking.StopSession);
  }
}
