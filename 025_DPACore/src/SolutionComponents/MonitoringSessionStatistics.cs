/*
 * Binds a usages collector to one session id so that every UI or workflow event raised by a
 * monitoring session is forwarded to the collector with that id added as the first argument.
 * Callers hold one instance per session and never pass the id themselves, so all events from the
 * same instance are grouped under the same id. The class keeps only its two readonly fields and
 * adds no checks, counting or ordering of its own; whatever order the events arrive in is the
 * order the collector sees.
 */
using DPA.Core.ShellComponents;

namespace DPA.Core.SolutionComponents;

public class MonitoringSessionStatistics : IMonitoringSessionStatistics
{
  /// <summary>
  /// Shared with every other session created by the same solution component, so all sessions report
  /// into one collector.
  /// </summary>
  private readonly IMonitoringUsagesCollector myCollector;
  /// <summary>
  /// Fixed at construction and exposed through Id; it is the only thing that tells this session's
  /// events apart from other sessions'.
  /// </summary>
  private readonly StatisticsSessionId        myId;

  public MonitoringSessionStatistics(IMonitoringUsagesCollector collector, StatisticsSessionId id)
  {
    myCollector = collector;
    myId = id;
  }

  public StatisticsSessionId Id => myId;

  public void OnSessionStarted(bool native)                      => myCollector.OnSessionStarted(myId, native);
  public void OnMemorySnapshot()                                 => myCollector.OnMemorySnapshot(myId);
  public void OnStartProfiling(MonitoringStartProfilingType type) => myCollector.OnStartProfiling(myId, type);
  public void OnGetCallStacks()                                  => myCollector.OnGetCallStacks(myId);

  /// <summary>
  /// Passes the whole counts record in one call rather than one event per issue kind, so the
  /// collector receives the per-kind, total, merged and filtered numbers together.
  /// </summary>
  public void ReportIssuesCounts(MonitoringIssuesCounts monitoringIssuesCounts) => myCollector.ReportIssuesCounts(myId, monitoringIssuesCounts);

  public void OnIssueSelected(MonitoringIssueKind kind)        => myCollector.OnIssueSelected(myId, kind);
  public void OnIssueDefaultAction(MonitoringIssueKind kind)        => myCollector.OnIssueDefaultAction(myId, kind);
  public void OnSelectRangeForIssue(MonitoringIssueKind kind)      => myCollector.OnSelectRangeForIssue(myId, kind);
  public void OnShowDataForIssueRange(MonitoringIssueKind kind)    => myCollector.OnShowDataForIssueRange(myId, kind);

  public void OnFixWithAI(MonitoringIssueKind kind)           => myCollector.OnFixWithAI(myId, kind);
  public void OnExplainWithAI(MonitoringIssueKind kind)       => myCollector.OnExplainWithAI(myId, kind);

  public void OnActionNavigateTo(MonitoringIssueKind kind)    => myCollector.OnActionNavigateTo(myId, kind);
  public void OnActionSetThreshold(MonitoringIssueKind kind)  => myCollector.OnActionSetThreshold(myId, kind);
  public void OnActionSuppress(MonitoringIssueKind kind)      => myCollector.OnActionSuppress(myId, kind);
  /// <summary>
  /// Carries the chosen reason alongside the issue kind, separately from OnActionSuppress, so the
  /// suppress action and the reason picked for it reach the collector as two events.
  /// </summary>
  public void OnActionSetSuppressReason(MonitoringIssueKind kind, IssueSuppressReason reason) => myCollector.OnActionSetSuppressReason(myId, kind, reason);
  /// <summary>
  /// The filter type is forwarded unchanged next to the issue kind the filter was applied to.
  /// </summary>
  public void OnActionFilter(MonitoringIssueKind kind, FilterType filterType) => myCollector.OnActionFilter(myId, kind, filterType);

  public void OnActionDetailsNavigateTo(MonitoringIssueKind kind)               => myCollector.OnActionDetailsNavigateTo(myId, kind);
  /// <summary>
  /// Records which help target was opened from the issue details, tagged with the issue kind.
  /// </summary>
  public void OnActionDetailsHelp(MonitoringIssueKind kind, HelpTarget target)  => myCollector.OnActionDetailsHelp(myId, kind, target);

  public void OnActionCallstackNavigateTo(MonitoringIssueKind kind)           => myCollector.OnActionCallstackNavigateTo(myId, kind);

  public void OnShowAllData()             => myCollector.OnShowAllData(myId);

  /// <summary>
  /// These range events take no issue kind, which separates manual range work from the issue-driven
  /// range events above.
  /// </summary>
  public void OnRangeManuallySelected()   => myCollector.OnRangeManuallySelected(myId);
  public void OnShowDataForManualRange()  => myCollector.OnShowDataForManualRange(myId);
  public void OnClearRange()              => myCollector.OnClearRange(myId);
  public void OnMoveToEnd()               => myCollector.OnMoveToEnd(myId);

  /// <summary>
  /// The four paywall events are forwarded separately, so the collector can tell showing the
  /// paywall apart from each possible outcome.
  /// </summary>
  public void OnPaywallShown()            => myCollector.OnPaywallShown(myId);
  public void OnPaywallRejected()         => myCollector.OnPaywallRejected(myId);
  public void OnPaywallStartTrial()       => myCollector.OnPaywallStartTrial(myId);
  public void OnPaywallBuy()              => myCollector.OnPaywallBuy(myId);

  public void OnSessionSelection() => myCollector.OnSessionSelection(myId);

  public void OnTabActivated(MonitoringTab tab) => myCollector.OnTabActivated(myId, tab);

  /// <summary>
  /// Mute and unmute are reported as two distinct events rather than one toggle with a flag.
  /// </summary>
  public void OnMuteIssue(MonitoringIssueKind kind) => myCollector.OnMuteIssue(myId, kind);
  public void OnUnmuteIssue(MonitoringIssueKind kind) => myCollector.OnUnmuteIssue(myId, kind);
}
