/*
 * Records usage statistics for the monitoring feature through the JetBrains usage-statistics event
 * log. The constructor builds one event log group and registers on it every event and field this
 * class reports. After that, each On... method and ReportIssuesCounts only forwards its arguments
 * to one of those events. Every event except the two diagnostic-tools events carries the session's
 * ActivityId as its first field, so events from one monitoring session share that value. The group
 * and event objects are created once in the constructor and only read afterwards, and GetGroup
 * hands the group to the collector framework.
 */
using DPA.Core.SolutionComponents;
using JetBrains.Application.Parts;
using JetBrains.UsageStatistics.FUS.Collectors;
using JetBrains.UsageStatistics.FUS.EventLog;
using JetBrains.UsageStatistics.FUS.EventLog.Events;
using JetBrains.UsageStatistics.FUS.EventLog.Fus;

namespace DPA.Core.ShellComponents
{
  // SQ: This class aggregates a lot of vars and methods to collects a lot of different statistics.
  // It's ok to suppress
  [CounterUsagesCollector(Instantiation.DemandAnyThreadSafe)]
  // MelbeTra disable once InconsistentNaming
// MelbeTra disable once ClassTooBig
  public class MonitoringUsagesCollector : CounterUsagesCollector, IMonitoringUsagesCollector
  {
    /// <summary>
    /// Group named "dotnet.monitoring" that every event in this class is registered on; GetGroup
    /// returns this same instance.
    /// </summary>
    private readonly EventLogGroup myGroup;
    /// <summary>
    /// Logs the activity id plus a flag that OnSessionStarted passes through unchanged as the
    /// "native" field.
    /// </summary>
    private readonly EventId2<int, bool> myOnSessionStarted;
    private readonly EventId1<int> myOnMemorySnapshot;
    private readonly EventId2<int, MonitoringStartProfilingType> myOnStartProfiling;
    private readonly EventId1<int> myOnGetCallStacks;

    /// <summary>
    /// Ten per-kind count fields used only as parts of the vararg IssuesCounts event; each key
    /// string becomes the field name in the logged data.
    /// </summary>
    private readonly RoundedIntEventField myIssuesCountsPerformanceHotspot;
    private readonly RoundedIntEventField myIssuesCountsUiFreeze;
    private readonly RoundedIntEventField myIssuesCountsGcPressure;
    private readonly RoundedIntEventField myIssuesCountsSqlCommandDuration;
    private readonly RoundedIntEventField myIssuesCountsSqlCommandCount;
    private readonly RoundedIntEventField myIssuesCountsSqlRecordCount;
    private readonly RoundedIntEventField myIssuesCountsSqlConnectionCountPressure;
    private readonly RoundedIntEventField myIssuesCountsAspControllerActionDuration;
    private readonly RoundedIntEventField myIssuesCountsAspHandlerDuration;
    private readonly RoundedIntEventField myIssuesCountsAspViewComponentDuration;

    /// <summary>
    /// Summary counts sent in the same IssuesCounts event as the per-kind counts, under the keys
    /// total_count, merged_count and filtered_count.
    /// </summary>
    private readonly RoundedIntEventField myTotalIssuesCounts;
    private readonly RoundedIntEventField myMergedIssuesCounts;
    private readonly RoundedIntEventField myFilteredIssuesCounts;

    /// <summary>
    /// Vararg event whose values are supplied as field-value pairs at log time, so
    /// ReportIssuesCounts must pair every field explicitly with With.
    /// </summary>
    private readonly VarargEventId myReportIssuesCounts;
    /// <summary>
    /// Issue events from here on log the activity id and the issue kind, all through the single
    /// issueKindField created in the constructor.
    /// </summary>
    private readonly EventId2<int, MonitoringIssueKind> myOnIssueSelected;
    private readonly EventId2<int, MonitoringIssueKind> myOnIssueDefaultAction;
    private readonly EventId2<int, MonitoringIssueKind> myOnSelectRangeForIssue;
    private readonly EventId2<int, MonitoringIssueKind> myOnShowDataForIssueRange;
    private readonly EventId2<int, MonitoringIssueKind> myOnActionNavigateTo;
    private readonly EventId2<int, MonitoringIssueKind> myOnActionSetThreshold;
    private readonly EventId2<int, MonitoringIssueKind> myOnActionSuppress;
    /// <summary>
    /// Adds the suppress reason as a third field after the activity id and issue kind.
    /// </summary>
    private readonly EventId3<int, MonitoringIssueKind, IssueSuppressReason> myOnActionSetSuppressReason;
    /// <summary>
    /// Adds the filter type as a third field after the activity id and issue kind.
    /// </summary>
    private readonly EventId3<int, MonitoringIssueKind, FilterType> myOnActionFilter;
    private readonly EventId2<int, MonitoringIssueKind> myOnExplainWithAI;
    private readonly EventId2<int, MonitoringIssueKind> myOnFixWithAI;
    private readonly EventId2<int, MonitoringIssueKind> myOnActionDetailsNavigateTo;
    /// <summary>
    /// Adds the help target as a third field after the activity id and issue kind.
    /// </summary>
    private readonly EventId3<int, MonitoringIssueKind, HelpTarget> myOnActionDetailsHelp;
    private readonly EventId2<int, MonitoringIssueKind> myOnActionCallstackNavigateTo;
    /// <summary>
    /// Events from here to the paywall ones carry only the activity id.
    /// </summary>
    private readonly EventId1<int> myOnShowAllData;
    private readonly EventId1<int> myOnRangeManuallySelected;
    private readonly EventId1<int> myOnShowDataForManualRange;
    private readonly EventId1<int> myOnClearRange;
    private readonly EventId1<int> myOnMoveToEnd;
    private readonly EventId1<int> myOnPaywallShown;
    private readonly EventId1<int> myOnPaywallRejected;
    private readonly EventId1<int> myOnPaywallStartTrial;
    private readonly EventId1<int> myOnPaywallBuy;
    /// <summary>
    /// Single boolean field and no activity id, so this event cannot be tied to a monitoring
    /// session.
    /// </summary>
    private readonly EventId1<bool> myOnDiagnosticSourceEnabled;
    /// <summary>
    /// Plain EventId with no fields at all; logging it records only that the action happened.
    /// </summary>
    private readonly EventId myOnDiagnosticsToolPanelSettingsAction;
    private readonly EventId1<int> myOnSessionSelection;
    private readonly EventId2<int, MonitoringTab> myOnTabActivated;
    private readonly EventId2<int, MonitoringIssueKind> myOnMuteIssue;
    private readonly EventId2<int, MonitoringIssueKind> myOnUnmuteIssue;

    /// <summary>
    /// Kept as a field because it is shared by almost every event and ReportIssuesCounts needs it
    /// again to build the vararg pair for the activity id.
    /// </summary>
    private readonly IntEventField myActivityIdField;

    /// <summary>
    /// The logger is handed to the event log group, and every event is registered on that group.
    /// </summary>
    public MonitoringUsagesCollector(FeatureUsageLogger featureUsageLogger)
    {
      // The count fields are created before the group exists, which works because they are
      // standalone field definitions that are attached only when the vararg event is registered.
      myIssuesCountsPerformanceHotspot = EventFields.RoundedInt("performance_hotspot_count",
        "performance hotspot issues count");
      myIssuesCountsUiFreeze = EventFields.RoundedInt("ui_freeze_count", "UI freeze hotspot issues count");
      myIssuesCountsGcPressure = EventFields.RoundedInt("gc_pressure_count", "GC pressure issues count");
      myIssuesCountsSqlCommandDuration =
        EventFields.RoundedInt("sql_command_duration", "sql command duration issues count");
      myIssuesCountsSqlCommandCount = EventFields.RoundedInt("sql_command_count", "sql command count issues count");
      myIssuesCountsSqlRecordCount = EventFields.RoundedInt("sql_record_count", "sql record count issues count");
      // The key here is sql_connection_count, and ReportIssuesCounts fills it from
      // SqlConnectionCount.
      myIssuesCountsSqlConnectionCountPressure =
        EventFields.RoundedInt("sql_connection_count", "sql connection count issues count");
      myIssuesCountsAspControllerActionDuration =
        EventFields.RoundedInt("asp_controller_action_duration", "asp controller action duration issues count");
      myIssuesCountsAspHandlerDuration = EventFields.RoundedInt("asp_handler_duration", "asp handler duration issues count");
      myIssuesCountsAspViewComponentDuration =
        EventFields.RoundedInt("asp_view_component_duration", "asp view component duration issues count");

      // Summary fields share the IssuesCounts event with the per-kind fields, so their keys must
      // not collide with any per-kind key.
      myTotalIssuesCounts = EventFields.RoundedInt("total_count", "total issues count");
      myMergedIssuesCounts = EventFields.RoundedInt("merged_count", "merged issues count");
      myFilteredIssuesCounts = EventFields.RoundedInt("filtered_count", "filtered issues count");

      // Every RegisterEvent call below depends on this group, so this assignment must stay ahead
      // of them.
      myGroup = new EventLogGroup("dotnet.monitoring", "Montioring feature events statistics", 6, featureUsageLogger);

      // The shared fields are created once and reused, so every event reports the activity id and
      // issue kind under the same keys.
      myActivityIdField = EventFields.Int("activity_id", "Activity Id");
      var issueKindField = EventFields.Enum<MonitoringIssueKind>("issue_kind", " issue kind");
      var filterField = EventFields.Enum<FilterType>("issue_filter_type", " issue filter type");
      var helpTargetField = EventFields.Enum<HelpTarget>("help_target", " help target");
      // Enum fields take their logged values from the enum types IssueSuppressReason, FilterType
      // and HelpTarget used in the method signatures.
      var suppressReasonField = EventFields.Enum<IssueSuppressReason>("issue_suppress_reason", " issue suppress reason");

      // The native flag field is created inline because no other event uses it.
      myOnSessionStarted = myGroup.RegisterEvent("SessionStarted", " session started",
        myActivityIdField, EventFields.Boolean("native", "is native session"));

      myOnMemorySnapshot = myGroup.RegisterEvent("MemorySnapshot", "Get memory snapshot action",
        myActivityIdField);

      // The profiling type enum field is created inline because only this event uses it.
      myOnStartProfiling = myGroup.RegisterEvent("StartProfiling", "Start profiling action",
        myActivityIdField, EventFields.Enum<MonitoringStartProfilingType>("profiling_type", "Profiling type"));

      myOnGetCallStacks = myGroup.RegisterEvent("GetCallStacks", "Get callstacks action",
        myActivityIdField);

      // Registers the activity id and all thirteen count fields; a field passed to Log through
      // With should be one of the fields listed here.
      myReportIssuesCounts = myGroup.RegisterVarargEvent("IssuesCounts", "Rounded issues counts by type",
        myActivityIdField,

        myIssuesCountsPerformanceHotspot, myIssuesCountsUiFreeze, myIssuesCountsGcPressure,
        myIssuesCountsSqlCommandDuration, myIssuesCountsSqlCommandCount, myIssuesCountsSqlRecordCount,
        myIssuesCountsSqlConnectionCountPressure, myIssuesCountsAspControllerActionDuration, myIssuesCountsAspHandlerDuration,
        myIssuesCountsAspViewComponentDuration,

        myTotalIssuesCounts, myMergedIssuesCounts, myFilteredIssuesCounts);

      myOnIssueSelected = myGroup.RegisterEvent("IssueSelected", " issue selected",
        myActivityIdField, issueKindField);

      myOnIssueDefaultAction = myGroup.RegisterEvent("IssueDefaultAction", " issue default action applied",
        myActivityIdField, issueKindField);

      myOnSelectRangeForIssue = myGroup.RegisterEvent("SelectRangeForIssue", "Range for issue selected",
        myActivityIdField, issueKindField);

      myOnShowDataForIssueRange = myGroup.RegisterEvent("ShowDataForIssueRange", "Data shown for selected issue range",
        myActivityIdField, issueKindField);

      myOnActionNavigateTo = myGroup.RegisterEvent("ActionNavigateTo", "issue to code navigation from context menu",
        myActivityIdField, issueKindField);

      myOnActionSetThreshold = myGroup.RegisterEvent("ActionSetThreshold", "set issue threshold from issue",
        myActivityIdField, issueKindField);

      myOnActionSuppress = myGroup.RegisterEvent("ActionSuppress", "suppress issue from issue",
        myActivityIdField, issueKindField);

      // The reason is logged together with the issue kind, so each logged reason is paired with a
      // kind.
      myOnActionSetSuppressReason = myGroup.RegisterEvent("ActionSetSuppressReason", "set suppress reason for issue",
        myActivityIdField, issueKindField, suppressReasonField);

      myOnActionFilter = myGroup.RegisterEvent("ActionFilter", "filter issue by issue",
        myActivityIdField, issueKindField, filterField);

      // Differs from ActionNavigateTo only by event id, so the logs can tell navigation from the
      // details view apart from context-menu navigation.
      myOnActionDetailsNavigateTo =
        myGroup.RegisterEvent("ActionDetailsNavigateTo", "issue to code navigation from details",
          myActivityIdField, issueKindField);

      myOnActionDetailsHelp = myGroup.RegisterEvent("ActionDetailsHelp", "show issue help from details",
        myActivityIdField, issueKindField, helpTargetField);

      // A third navigation event id, used for navigation started from a call stack.
      myOnActionCallstackNavigateTo =
        myGroup.RegisterEvent("ActionCallstackNavigateTo", "issue to code navigation from callstack",
          myActivityIdField, issueKindField);

      // The AI events log only the activity id and issue kind and nothing about the AI result.
      myOnExplainWithAI = myGroup.RegisterEvent("ExplainWithAI", "Explain with AI",
        myActivityIdField, issueKindField);

      myOnFixWithAI = myGroup.RegisterEvent("FixWithAI", "Fix with AI",
        myActivityIdField, issueKindField);

      // Range and view events from here log only the activity id.
      myOnShowAllData = myGroup.RegisterEvent("ShowAllData", "Show all collected data",
        myActivityIdField);

      myOnRangeManuallySelected = myGroup.RegisterEvent("RangeManuallySelected", "Chart range manually selected",
        myActivityIdField);

      myOnShowDataForManualRange = myGroup.RegisterEvent("ShowDataForManualRange", "Show data for selected range",
        myActivityIdField);

      myOnClearRange = myGroup.RegisterEvent("ClearRange", "Clear selected range",
        myActivityIdField);

      myOnMoveToEnd = myGroup.RegisterEvent("MoveToEnd", "Move scroll to end to active lifechart",
        myActivityIdField);

      // The four paywall events are separate ids (shown, rejected, start trial, buy), and each
      // logs only the activity id.
      myOnPaywallShown = myGroup.RegisterEvent("PaywallShown", "Paywall shown",
        myActivityIdField);

      myOnPaywallRejected = myGroup.RegisterEvent("PaywallRejected", "Paywall closed without action",
        myActivityIdField);

      myOnPaywallStartTrial = myGroup.RegisterEvent("PaywallStartTrial", "Start trial applied from paywall",
        myActivityIdField);

      myOnPaywallBuy = myGroup.RegisterEvent("PaywallBuy", "Buy applied from paywall",
        myActivityIdField);

      // The boolean's key is "isEnabled", and no activity id is included because the caller passes
      // no session.
      myOnDiagnosticSourceEnabled = myGroup.RegisterEvent("DiagnosticToolsEnabled", "Is VS Diagnostic Tools enabled",
        EventFields.Boolean("isEnabled", "is enabled"));

      // Registered with no fields, which matches the field-less EventId declaration.
      myOnDiagnosticsToolPanelSettingsAction = myGroup.RegisterEvent("OnDiagnosticsToolPanelSettingsAction",
        "Monitoring settings is opened from Diagnostic Tools notification panel");

      myOnSessionSelection = myGroup.RegisterEvent("OnSessionSelection", "Session selection is started",
        myActivityIdField);

      // The tab enum field is created inline because only this event uses it.
      myOnTabActivated = myGroup.RegisterEvent("OnTabActivated", "Main tab activated",
        myActivityIdField, EventFields.Enum<MonitoringTab>("monitoring_tab", "Monitoring tab"));

      // Mute and unmute are separate event ids rather than one event with a flag, and both carry
      // the issue kind.
      myOnMuteIssue = myGroup.RegisterEvent("MuteIssue", "issue is muted",
        myActivityIdField, issueKindField);

      myOnUnmuteIssue = myGroup.RegisterEvent("UnmuteIssue", "issue is unmuted",
        myActivityIdField, issueKindField);
    }

    /// <summary>
    /// The collector framework reads the group through this override, which returns the same
    /// instance on every call.
    /// </summary>
    public override EventLogGroup GetGroup() => myGroup;

    /// <summary>
    /// Only ActivityId is taken from the session id; no other part of StatisticsSessionId is logged
    /// anywhere in this class.
    /// </summary>
    public void OnSessionStarted(StatisticsSessionId sessionId, bool native)
    {
      myOnSessionStarted.Log(sessionId.ActivityId, native);
    }

    public void OnMemorySnapshot(StatisticsSessionId sessionId)
    {
      myOnMemorySnapshot.Log(sessionId.ActivityId);
    }

    /// <summary>
    /// The profiling type value is logged as-is into the profiling_type enum field.
    /// </summary>
    public void OnStartProfiling(StatisticsSessionId sessionId, MonitoringStartProfilingType type)
    {
      myOnStartProfiling.Log(sessionId.ActivityId, type);
    }

    public void OnGetCallStacks(StatisticsSessionId sessionId)
    {
      myOnGetCallStacks.Log(sessionId.ActivityId);
    }

    // MelbeTra disable once TooManyArguments
    // MelbeTra disable once MethodTooLong
    public void ReportIssuesCounts(StatisticsSessionId sessionId, MonitoringIssuesCounts monitoringIssuesCounts)
    {
      // Pairs each property of MonitoringIssuesCounts with its field; for example, Hotspot = 3 and
      // TotalCount = 3 log performance_hotspot_count = 3 and total_count = 3, each passed through
      // its RoundedInt field.
      myReportIssuesCounts.Log(
        myActivityIdField.With(sessionId.ActivityId),
        myIssuesCountsPerformanceHotspot.With(monitoringIssuesCounts.Hotspot),
        myIssuesCountsUiFreeze.With(monitoringIssuesCounts.UiFreeze),
        myIssuesCountsGcPressure.With(monitoringIssuesCounts.GcPressure),
        myIssuesCountsSqlCommandDuration.With(monitoringIssuesCounts.SqlCommandDuration),
        myIssuesCountsSqlCommandCount.With(monitoringIssuesCounts.SqlCommandCount),
        myIssuesCountsSqlRecordCount.With(monitoringIssuesCounts.SqlRecordCount),
        myIssuesCountsSqlConnectionCountPressure.With(monitoringIssuesCounts.SqlConnectionCount),
        myIssuesCountsAspControllerActionDuration.With(monitoringIssuesCounts.AspControllerActionDuration),
        myIssuesCountsAspHandlerDuration.With(monitoringIssuesCounts.AspHandlerDuration),
        myIssuesCountsAspViewComponentDuration.With(monitoringIssuesCounts.AspViewComponentDuration),

        myTotalIssuesCounts.With(monitoringIssuesCounts.TotalCount),
        myMergedIssuesCounts.With(monitoringIssuesCounts.MergedCount),
        myFilteredIssuesCounts.With(monitoringIssuesCounts.FilteredCount)
      );
    }

    /// <summary>
    /// Issue methods from here follow one pattern: they pass the activity id and kind in the same
    /// order the fields were registered.
    /// </summary>
    public void OnIssueSelected(StatisticsSessionId sessionId, MonitoringIssueKind kind)
    {
      myOnIssueSelected.Log(sessionId.ActivityId, kind);
    }

    public void OnIssueDefaultAction(StatisticsSessionId sessionId, MonitoringIssueKind kind)
    {
      myOnIssueDefaultAction.Log(sessionId.ActivityId, kind);
    }

    public void OnSelectRangeForIssue(StatisticsSessionId sessionId, MonitoringIssueKind kind)
    {
      myOnSelectRangeForIssue.Log(sessionId.ActivityId, kind);
    }

    public void OnShowDataForIssueRange(StatisticsSessionId sessionId, MonitoringIssueKind kind)
    {
      myOnShowDataForIssueRange.Log(sessionId.ActivityId, kind);
    }

    public void OnActionNavigateTo(StatisticsSessionId sessionId, MonitoringIssueKind kind)
    {
      myOnActionNavigateTo.Log(sessionId.ActivityId, kind);
    }

    public void OnActionSetThreshold(StatisticsSessionId sessionId, MonitoringIssueKind kind)
    {
      myOnActionSetThreshold.Log(sessionId.ActivityId, kind);
    }

    public void OnActionSuppress(StatisticsSessionId sessionId, MonitoringIssueKind kind)
    {
      myOnActionSuppress.Log(sessionId.ActivityId, kind);
    }

    /// <summary>
    /// Arguments reach the event in registration order: activity id, kind, then reason.
    /// </summary>
    public void OnActionSetSuppressReason(StatisticsSessionId sessionId, MonitoringIssueKind kind,
      IssueSuppressReason reason)
    {
      myOnActionSetSuppressReason.Log(sessionId.ActivityId, kind, reason);
    }

    /// <summary>
    /// Arguments reach the event in registration order: activity id, kind, then filter type.
    /// </summary>
    public void OnActionFilter(StatisticsSessionId sessionId, MonitoringIssueKind kind, FilterType filterType)
    {
      myOnActionFilter.Log(sessionId.ActivityId, kind, filterType);
    }

    public void OnExplainWithAI(StatisticsSessionId sessionId, MonitoringIssueKind kind)
    {
      myOnExplainWithAI.Log(sessionId.ActivityId, kind);
    }

    public void OnFixWithAI(StatisticsSessionId sessionId, MonitoringIssueKind kind)
    {
      myOnFixWithAI.Log(sessionId.ActivityId, kind);
    }

    public void OnActionDetailsNavigateTo(StatisticsSessionId sessionId, MonitoringIssueKind kind)
    {
      myOnActionDetailsNavigateTo.Log(sessionId.ActivityId, kind);
    }

    /// <summary>
    /// Arguments reach the event in registration order: activity id, kind, then help target.
    /// </summary>
    public void OnActionDetailsHelp(StatisticsSessionId sessionId, MonitoringIssueKind kind, HelpTarget target)
    {
      myOnActionDetailsHelp.Log(sessionId.ActivityId, kind, target);
    }

    public void OnActionCallstackNavigateTo(StatisticsSessionId sessionId, MonitoringIssueKind kind)
    {
      myOnActionCallstackNavigateTo.Log(sessionId.ActivityId, kind);
    }

    /// <summary>
    /// Session-only methods from here log just the activity id and carry no further detail.
    /// </summary>
    public void OnShowAllData(StatisticsSessionId sessionId)
    {
      myOnShowAllData.Log(sessionId.ActivityId);
    }

    public void OnRangeManuallySelected(StatisticsSessionId sessionId)
    {
      myOnRangeManuallySelected.Log(sessionId.ActivityId);
    }

    public void OnShowDataForManualRange(StatisticsSessionId sessionId)
    {
      myOnShowDataForManualRange.Log(sessionId.ActivityId);
    }

    public void OnClearRange(StatisticsSessionId sessionId)
    {
      myOnClearRange.Log(sessionId.ActivityId);
    }

    public void OnMoveToEnd(StatisticsSessionId sessionId)
    {
      myOnMoveToEnd.Log(sessionId.ActivityId);
    }

    /// <summary>
    /// The paywall methods are independent calls, and nothing here requires PaywallShown to come
    /// before rejected, trial or buy.
    /// </summary>
    public void OnPaywallShown(StatisticsSessionId sessionId)
    {
      myOnPaywallShown.Log(sessionId.ActivityId);
    }

    public void OnPaywallRejected(StatisticsSessionId sessionId)
    {
      myOnPaywallRejected.Log(sessionId.ActivityId);
    }

    public void OnPaywallStartTrial(StatisticsSessionId sessionId)
    {
      myOnPaywallStartTrial.Log(sessionId.ActivityId);
    }

    public void OnPaywallBuy(StatisticsSessionId sessionId)
    {
      myOnPaywallBuy.Log(sessionId.ActivityId);
    }

    /// <summary>
    /// Takes no session, so calls from different sessions cannot be told apart in the log.
    /// </summary>
    public void OnDiagnosticSourceEnabled(bool isEnabled)
    {
      myOnDiagnosticSourceEnabled.Log(isEnabled);
    }

    /// <summary>
    /// Takes no arguments, because the event it logs has no fields.
    /// </summary>
    public void OnDiagnosticsToolPanelSettingsAction()
    {
      myOnDiagnosticsToolPanelSettingsAction.Log();
    }

    public void OnSessionSelection(StatisticsSessionId sessionId)
    {
      myOnSessionSelection.Log(sessionId.ActivityId);
    }

    /// <summary>
    /// The tab value is logged into the monitoring_tab enum field next to the activity id.
    /// </summary>
    public void OnTabActivated(StatisticsSessionId sessionId, MonitoringTab tab)
    {
      myOnTabActivated.Log(sessionId.ActivityId, tab);
    }

    /// <summary>
    /// Mute and unmute are logged independently, and nothing here tracks whether an issue is
    /// currently muted.
    /// </summary>
    public void OnMuteIssue(StatisticsSessionId sessionId, MonitoringIssueKind kind)
    {
      myOnMuteIssue.Log(sessionId.ActivityId, kind);
    }

    public void OnUnmuteIssue(StatisticsSessionId sessionId, MonitoringIssueKind kind)
    {
      myOnUnmuteIssue.Log(sessionId.ActivityId, kind);
    }
  }
}
