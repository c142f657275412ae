/*
 * Declares the usage statistics of monitoring. A solution-level factory hands out one statistics
 * object per monitoring session, identified by its own id. That object takes one call for each
 * user action in the session, and most of these calls are tagged with the kind of issue they
 * concern.
 */
using DPA.Core.ShellComponents;

namespace DPA.Core.SolutionComponents
{
  /// <summary>Hands each monitoring session the statistics that carry its own id.</summary>
  public interface IMonitoringSolutionStatistics
  {
    /// <summary>
    /// Call this once per monitoring session, then report all of that session's events through the
    /// object it returns.
    /// </summary>
    IMonitoringSessionStatistics CreateNewSession();
  }

  /// <summary>The usage events of one monitoring session.</summary>
  public interface IMonitoringSessionStatistics
  {
    StatisticsSessionId Id { get; }
    void OnSessionStarted(bool native);
    void OnMemorySnapshot();
    void OnStartProfiling(MonitoringStartProfilingType type);
    void OnGetCallStacks();
    /// <summary>
    /// The issue counts are reported together in one call rather than as one event per issue.
    /// </summary>
    void ReportIssuesCounts(MonitoringIssuesCounts monitoringIssuesCounts);
    void OnIssueSelected(MonitoringIssueKind kind);
    void OnIssueDefaultAction(MonitoringIssueKind kind);
    void OnSelectRangeForIssue(MonitoringIssueKind kind);
    void OnShowDataForIssueRange(MonitoringIssueKind kind);
    void OnExplainWithAI(MonitoringIssueKind kind);
    void OnFixWithAI(MonitoringIssueKind kind);
    void OnActionNavigateTo(MonitoringIssueKind kind);
    void OnActionSetThreshold(MonitoringIssueKind kind);
    void OnActionSuppress(MonitoringIssueKind kind);
    void OnActionSetSuppressReason(MonitoringIssueKind kind, IssueSuppressReason reason);
    void OnActionFilter(MonitoringIssueKind kind, FilterType filterType);
    void OnActionDetailsHelp(MonitoringIssueKind kind, HelpTarget helpTarget);
    void OnShowAllData();
    void OnRangeManuallySelected();
    void OnShowDataForManualRange();
    void OnClearRange();
    void OnMoveToEnd();
    void OnPaywallShown();
    void OnPaywallRejected();
    void OnPaywallStartTrial();
    void OnPaywallBuy();
    void OnSessionSelection();
    void OnTabActivated(MonitoringTab tab);
    void OnMuteIssue(MonitoringIssueKind kind);
    void OnUnmuteIssue(MonitoringIssueKind kind);
  }
}
