using DPA.Core.ShellComponents;

namespace DPA.Core.SolutionComponents
{
  /// <summary>The issue kinds the monitoring reports usage of.</summary>
  public enum MonitoringIssueKind
  {
    Hotspot,
    UiFreeze,
    GcPressure,
    SqlCommandDuration,
    SqlCommandCount,
    SqlRecordCount,
    SqlConnectionCount,
    AspControllerActionDuration,
    AspHandlerDuration,
    AspViewComponentDuration
  }

  /// <summary>Whether an issue filter shows or hides what it matches.</summary>
  public enum FilterType
  {
    Include,
    Exclude
  }

  /// <summary>The kind of profiling started from a monitoring session; the values come from the IDE.</summary>
  public enum MonitoringStartProfilingType
  {
  }

  /// <summary>The reason given when an issue is suppressed; the values come from the IDE.</summary>
  public enum IssueSuppressReason
  {
  }

  /// <summary>The help page opened from an issue's details; the values come from the IDE.</summary>
  public enum HelpTarget
  {
  }

  /// <summary>The tab of the monitoring tool window; the values come from the IDE.</summary>
  public enum MonitoringTab
  {
  }

  /// <summary>Records the usage events of the monitoring, each with its session's activity id.</summary>
  public interface IMonitoringUsagesCollector
  {
    void OnSessionStarted(StatisticsSessionId sessionId, bool native);
    void OnMemorySnapshot(StatisticsSessionId sessionId);
    void OnStartProfiling(StatisticsSessionId sessionId, MonitoringStartProfilingType type);
    void OnGetCallStacks(StatisticsSessionId sessionId);
    void ReportIssuesCounts(StatisticsSessionId sessionId, MonitoringIssuesCounts monitoringIssuesCounts);
    void OnIssueSelected(StatisticsSessionId sessionId, MonitoringIssueKind kind);
    void OnIssueDefaultAction(StatisticsSessionId sessionId, MonitoringIssueKind kind);
    void OnSelectRangeForIssue(StatisticsSessionId sessionId, MonitoringIssueKind kind);
    void OnShowDataForIssueRange(StatisticsSessionId sessionId, MonitoringIssueKind kind);
    void OnExplainWithAI(StatisticsSessionId sessionId, MonitoringIssueKind kind);
    void OnFixWithAI(StatisticsSessionId sessionId, MonitoringIssueKind kind);
    void OnActionNavigateTo(StatisticsSessionId sessionId, MonitoringIssueKind kind);
    void OnActionSetThreshold(StatisticsSessionId sessionId, MonitoringIssueKind kind);
    void OnActionSuppress(StatisticsSessionId sessionId, MonitoringIssueKind kind);
    void OnActionSetSuppressReason(StatisticsSessionId sessionId, MonitoringIssueKind kind, IssueSuppressReason reason);
    void OnActionFilter(StatisticsSessionId sessionId, MonitoringIssueKind kind, FilterType filterType);
    void OnActionDetailsHelp(StatisticsSessionId sessionId, MonitoringIssueKind kind, HelpTarget helpTarget);
    void OnShowAllData(StatisticsSessionId sessionId);
    void OnRangeManuallySelected(StatisticsSessionId sessionId);
    void OnShowDataForManualRange(StatisticsSessionId sessionId);
    void OnClearRange(StatisticsSessionId sessionId);
    void OnMoveToEnd(StatisticsSessionId sessionId);
    void OnPaywallShown(StatisticsSessionId sessionId);
    void OnPaywallRejected(StatisticsSessionId sessionId);
    void OnPaywallStartTrial(StatisticsSessionId sessionId);
    void OnPaywallBuy(StatisticsSessionId sessionId);
    void OnSessionSelection(StatisticsSessionId sessionId);
    void OnTabActivated(StatisticsSessionId sessionId, MonitoringTab tab);
    void OnMuteIssue(StatisticsSessionId sessionId, MonitoringIssueKind kind);
    void OnUnmuteIssue(StatisticsSessionId sessionId, MonitoringIssueKind kind);
    void OnActionDetailsNavigateTo(StatisticsSessionId sessionId, MonitoringIssueKind kind);
    void OnActionCallstackNavigateTo(StatisticsSessionId sessionId, MonitoringIssueKind kind);
    void OnDiagnosticSourceEnabled(bool isEnabled);
    void OnDiagnosticsToolPanelSettingsAction();
  }
}
