/*
 * Implements the monitoring session statistics interface by doing nothing but writing a trace
 * message for each reported event. Every callback puts the event name, plus any kind, type,
 * reason, filter, tab or help target argument, into one message through a logger shared by all
 * instances. Apart from the session id given at construction, which Id returns, no state is kept,
 * so calls may come in any order and repeat without affecting each other.
 */
using DPA.Core.ShellComponents;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace DPA.Core.SolutionComponents;

public class LogMonitoringSessionStatistics : IMonitoringSessionStatistics
{
    /// <summary>
    /// Static, so every instance writes under the same logger named after this class; messages
    /// appear only when trace level is enabled for it.
    /// </summary>
    private static readonly ILogger ourLogger = Logger.GetLogger<LogMonitoringSessionStatistics>();

    /// <summary>
    /// Set once in the constructor and only read by Id.
    /// </summary>
    private StatisticsSessionId mySessionId;

    /// <summary>
    /// Stores the id without checks; the id is not part of any logged message, so lines from
    /// different sessions look alike here.
    /// </summary>
    public LogMonitoringSessionStatistics(StatisticsSessionId id)
    {
        this.mySessionId = id;
    }

    /// <summary>
    /// The flag is formatted as True or False, for example "OnSessionStarted True".
    /// </summary>
    public void OnSessionStarted(bool native)
    {
        var logger = ourLogger;
        logger.Trace($"OnSessionStarted {native}");
    }

    public void OnMemorySnapshot()
    {
        var logger = ourLogger;
        logger.Trace("OnMemorySnapshot");
    }

    /// <summary>
    /// Enum arguments are interpolated by their member name after the event name.
    /// </summary>
    public void OnStartProfiling(MonitoringStartProfilingType type)
    {
        var logger = ourLogger;
        logger.Trace($"OnStartProfiling {type}");
    }

    public void OnGetCallStacks()
    {
        var logger = ourLogger;
        logger.Trace("OnGetCallStacks");
    }

     /// <summary>
     /// The counts object is interpolated through its ToString, so if that type does not override
     /// it only the type name appears.
     /// </summary>
     public void ReportIssuesCounts(MonitoringIssuesCounts monitoringIssuesCounts)
      {
       var logger = ourLogger;
       logger.Trace($"ReportIssuesCounts {monitoringIssuesCounts}");
     }

    public void OnIssueSelected(MonitoringIssueKind kind)
    {
        var logger = ourLogger;
        logger.Trace($"OnIssueSelected {kind}");
    }

    public void OnIssueDefaultAction(MonitoringIssueKind kind)
    {
        var logger = ourLogger;
        logger.Trace($"OnIssueDefaultAction {kind}");
    }

    public void OnSelectRangeForIssue(MonitoringIssueKind kind)
    {
        var logger = ourLogger;
        logger.Trace($"OnSelectRangeForIssue {kind}");
    }

    public void OnShowDataForIssueRange(MonitoringIssueKind kind)
    {
        var logger = ourLogger;
        logger.Trace($"OnShowDataForIssueRange {kind}");
    }

    /// <summary>
    /// Only the issue kind is logged; nothing about the request itself is recorded.
    /// </summary>
    public void OnFixWithAI(MonitoringIssueKind kind)
    {
        var logger = ourLogger;
        logger.Trace($"OnFixWithAI {kind}");
    }

    public void OnExplainWithAI(MonitoringIssueKind kind)
    {
        var logger = ourLogger;
        logger.Trace($"OnExplainWithAI {kind}");
    }

    public void OnActionNavigateTo(MonitoringIssueKind kind)
    {
        var logger = ourLogger;
        logger.Trace($"OnActionNavigateTo {kind}");
    }

    public void OnActionSetThreshold(MonitoringIssueKind kind)
    {
        var logger = ourLogger;
        logger.Trace($"OnActionSetThreshold {kind}");
    }

    public void OnActionSuppress(MonitoringIssueKind kind)
    {
        var logger = ourLogger;
        logger.Trace($"OnActionSuppress {kind}");
    }

    /// <summary>
    /// Both values go into one line, kind first, then reason, separated by a space.
    /// </summary>
    public void OnActionSetSuppressReason(MonitoringIssueKind kind, IssueSuppressReason reason)
    {
        var logger = ourLogger;
        logger.Trace($"OnActionSetSuppressReason {kind} {reason}");
    }

    public void OnActionFilter(MonitoringIssueKind kind, FilterType filterType)
    {
        var logger = ourLogger;
        logger.Trace($"OnActionFilter {kind} {filterType}");
    }

    public void OnActionDetailsNavigateTo(MonitoringIssueKind kind)
    {
        var logger = ourLogger;
        logger.Trace($"OnActionDetailsNavigateTo {kind}");
    }

    public void OnActionDetailsHelp(MonitoringIssueKind kind, HelpTarget helpTarget)
    {
        var logger = ourLogger;
        logger.Trace($"OnActionDetailsHelp {kind} {helpTarget}");
    }

    public void OnActionCallstackNavigateTo(MonitoringIssueKind kind)
    {
        var logger = ourLogger;
        logger.Trace($"OnActionCallstackNavigateTo {kind}");
    }

    public void OnShowAllData()
    {
        var logger = ourLogger;
        logger.Trace("OnShowAllData");
    }

    public void OnRangeManuallySelected()
    {
        var logger = ourLogger;
        logger.Trace("OnRangeManuallySelected");
    }

    public void OnShowDataForManualRange()
    {
        var logger = ourLogger;
        logger.Trace("OnShowDataForManualRange");
    }

    public void OnClearRange()
    {
        var logger = ourLogger;
        logger.Trace("OnClearRange");
    }

    public void OnMoveToEnd()
    {
        var logger = ourLogger;
        logger.Trace("OnMoveToEnd");
    }

    /// <summary>
    /// Each paywall callback logs just its event name, so shown, rejected, trial and buy differ
    /// only by that text.
    /// </summary>
    public void OnPaywallShown()
    {
        var logger = ourLogger;
        logger.Trace("OnPaywallShown");
    }

    public void OnPaywallRejected()
    {
        var logger = ourLogger;
        logger.Trace("OnPaywallRejected");
    }

    public void OnPaywallStartTrial()
    {
        var logger = ourLogger;
        logger.Trace("OnPaywallStartTrial");
    }

    public void OnPaywallBuy()
    {
        var logger = ourLogger;
        logger.Trace("OnPaywallBuy");
    }

    public void OnSessionSelection()
    {
        var logger = ourLogger;
        logger.Trace("OnSessionSelection");
    }

    public void OnTabActivated(MonitoringTab tab)
    {
        var logger = ourLogger;
        logger.Trace($"OnTabActivated {tab}");
    }

    /// <summary>
    /// No muted state is tracked, so repeated mute or unmute calls each log a line.
    /// </summary>
    public void OnMuteIssue(MonitoringIssueKind kind)
    {
        var logger = ourLogger;
        logger.Trace($"OnMuteIssue {kind}");
    }

    public void OnUnmuteIssue(MonitoringIssueKind kind)
    {
        var logger = ourLogger;
        logger.Trace($"OnUnmuteIssue {kind}");
    }

    /// <summary>
    /// Returns the constructor's id unchanged.
    /// </summary>
    public StatisticsSessionId Id => mySessionId;
}
