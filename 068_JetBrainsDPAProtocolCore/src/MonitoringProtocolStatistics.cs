/*
 * Declares an Rd model made up only of signals, each firing one usage event of a monitoring
 * session keyed by its StatisticsSessionId. Most events add one detail value: an issue kind, a
 * tab, a profiling type, issue counts, or an issue kind paired with a suppress reason, filter or
 * help target. The class keeps no state beyond the signals themselves. Because it derives from
 * RdReflectionBindableBase and carries [RdModel], the Rd reflection layer binds it and serializes
 * its tuples.
 */
using DPA.Core.ShellComponents;
using DPA.Core.SolutionComponents;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Reflection;

namespace JetBrains.DPA.Protocol.Core
{
  /// <summary>The usage events of the monitoring's sessions, each with the session's statistics id, for the IDE to count.</summary>
  [RdModel]
  public class MonitoringProtocolStatistics : RdReflectionBindableBase
  {
    /// <summary>
    /// The bool travels with the session id, but nothing here says what it means.
    /// </summary>
    public RdSignal<(StatisticsSessionId, bool)> OnSessionStarted { get; }
    public RdSignal<StatisticsSessionId> OnMemorySnapshot { get; }
    public RdSignal<(StatisticsSessionId, MonitoringStartProfilingType)> OnStartProfiling { get; }
    public RdSignal<StatisticsSessionId> OnGetCallStacks { get; }
    /// <summary>
    /// Carries issue counts rather than a user action, so it reports a state of the session.
    /// </summary>
    public RdSignal<(StatisticsSessionId, MonitoringIssuesCounts)> ReportIssuesCounts { get; }
    public RdSignal<(StatisticsSessionId, MonitoringIssueKind)> OnIssueSelected { get; }
    public RdSignal<(StatisticsSessionId, MonitoringIssueKind)> OnIssueDefaultAction { get; }
    public RdSignal<(StatisticsSessionId, MonitoringIssueKind)> OnSelectRangeForIssue { get; }
    public RdSignal<(StatisticsSessionId, MonitoringIssueKind)> OnShowDataForIssueRange { get; }
    public RdSignal<(StatisticsSessionId, MonitoringIssueKind)> OnExplainWithAI { get; }
    public RdSignal<(StatisticsSessionId, MonitoringIssueKind)> OnFixWithAI { get; }
    public RdSignal<(StatisticsSessionId, MonitoringIssueKind)> OnActionNavigateTo { get; }
    public RdSignal<(StatisticsSessionId, MonitoringIssueKind)> OnActionSetThreshold { get; }
    public RdSignal<(StatisticsSessionId, MonitoringIssueKind)> OnActionSuppress { get; }
    /// <summary>
    /// The nested tuple pairs the issue kind with the chosen suppress reason, so both arrive in one
    /// event.
    /// </summary>
    public RdSignal<(StatisticsSessionId, (MonitoringIssueKind, IssueSuppressReason))> OnActionSetSuppressReason { get; }
    /// <summary>
    /// Same nesting as above, with the filter type in place of a suppress reason.
    /// </summary>
    public RdSignal<(StatisticsSessionId, (MonitoringIssueKind, FilterType))> OnActionFilter { get; }
    public RdSignal<(StatisticsSessionId, (MonitoringIssueKind, HelpTarget))> OnActionDetailsHelp { get; }
    public RdSignal<StatisticsSessionId> OnShowAllData { get; }
    public RdSignal<StatisticsSessionId> OnRangeManuallySelected { get; }
    public RdSignal<StatisticsSessionId> OnShowDataForManualRange { get; }
    public RdSignal<StatisticsSessionId> OnClearRange { get; }
    public RdSignal<StatisticsSessionId> OnMoveToEnd { get; }
    public RdSignal<StatisticsSessionId> OnPaywallShown { get; }
    public RdSignal<StatisticsSessionId> OnPaywallRejected { get; }
    public RdSignal<StatisticsSessionId> OnPaywallStartTrial { get; }
    public RdSignal<StatisticsSessionId> OnPaywallBuy { get; }
    public RdSignal<StatisticsSessionId> OnSessionSelection { get; }
    /// <summary>
    /// Carries which MonitoringTab became active.
    /// </summary>
    public RdSignal<(StatisticsSessionId, MonitoringTab)> OnTabActivated { get; }
    public RdSignal<(StatisticsSessionId, MonitoringIssueKind)> OnMuteIssue { get; }
    public RdSignal<(StatisticsSessionId, MonitoringIssueKind)> OnUnmuteIssue { get; }
  }
}
