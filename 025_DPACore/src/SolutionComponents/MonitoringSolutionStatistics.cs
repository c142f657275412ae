/*
 * Creates per-session statistics objects that share one usages collector and receive increasing
 * session ids, and defines the record that carries per-kind issue counts for reporting.
 */
using DPA.Core.ShellComponents;
using JetBrains.Annotations;
using JetBrains.ProjectModel;

namespace DPA.Core.SolutionComponents
{
  /// <summary>
  /// One count per issue kind, followed by total, merged and filtered counts, sent as a single
  /// value through ReportIssuesCounts.
  /// </summary>
  public record struct MonitoringIssuesCounts(int Hotspot, int UiFreeze, int GcPressure, int SqlCommandDuration, int SqlCommandCount, int SqlRecordCount, int SqlConnectionCount, int AspControllerActionDuration, int AspHandlerDuration, int AspViewComponentDuration, int TotalCount, int MergedCount, int FilteredCount);

  [SolutionComponent]
  public class MonitoringSolutionStatistics : IMonitoringSolutionStatistics
  {
    private readonly IMonitoringUsagesCollector myCollector;
    private int               myLastActivityId;

    public MonitoringSolutionStatistics(IMonitoringUsagesCollector collector)
    {
      myCollector = collector;
      myLastActivityId = 1;
    }

    /// <summary>
    /// The post-increment hands out the current id and then advances it, so the first call gets id
    /// 1, the second id 2, and so on.
    /// </summary>
    public IMonitoringSessionStatistics CreateNewSession() => new MonitoringSessionStatistics(myCollector, new StatisticsSessionId(myLastActivityId++));
  }
}
