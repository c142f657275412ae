/*
 * Adapts the DpaProtocolSolution model to the monitoring core's interfaces for settings, filters,
 * usage statistics and code-lookup calls. Most members re-expose the solution's properties and
 * RdCalls by reference, so reads and writes act on the protocol model directly. Filter changes
 * travel as signals to the solution and come back as a filter state mirrored onto the main thread.
 * A statistics factory hands out per-session proxies, and each proxy stamps its own id on every
 * event it fires. Two UI options are kept in sync between the solution and the monitoring model in
 * both directions.
 */
using System;
using DPA.Core.DataCollector;
using DPA.Core.Processing.Impl;
using DPA.Core.Settings;
using DPA.Core.ShellComponents;
using DPA.Core.SolutionComponents;
using DPA.Core.Util;
using DPA.Monitoring.Services;
using JetBrains.Annotations;
using JetBrains.Application.Threading;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.DPA.Protocol.Core;
using JetBrains.Lifetimes;
using JetBrains.Platform.RdFramework.Util;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Model;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.DPA.Protocol.Backend.Monitoring
{
  /// <summary>
  /// Settings handed to the monitoring core. StartMode is derived and FilterState comes from the
  /// injected filter settings; every other property is the very object held by the solution.
  /// </summary>
  [UsedImplicitly]
  public class BackendMonitoringSharedSettings : IMonitoringSharedSettings
  {
    private readonly IFilterSettings myFilterSettings;

    public BackendMonitoringSharedSettings(
      DpaProtocolSolution solution,
      [NotNull] IFilterSettings filterSettings)
    {
      myFilterSettings = filterSettings;

      // Select builds a derived read-only view that casts each protocol start-mode value to
      // MonitoringStartMode; an enum cast keeps the numeric value, so modes map by number, not by
      // name.
      StartMode = solution.StartMode.Select(mode => (MonitoringStartMode)mode);
      RefreshInterval = solution.RefreshInterval;
      MetricsProviderInfo = solution.MetricsProviderInfo;
      EventCountersProviders = solution.EventCountersProviders;
      IsEnabledKernelProvider = solution.IsEnabledKernelProvider;
      IsEnabledPerformanceHotspotInspection = solution.IsEnabledPerformanceHotspotInspection;
      PerformanceHotspotInspectionThreshold = solution.PerformanceHotspotInspectionThreshold;
      PerformanceHotspotIssuesCount = solution.PerformanceHotspotIssuesCount;
      IsEnabledUiFreezeInspection = solution.IsEnabledUiFreezeInspection;
      UiFreezeInspectionThreshold = solution.UiFreezeInspectionThreshold;
      UiFreezeIssuesCount = solution.UiFreezeIssuesCount;
      IsEnabledGcPressureInspection = solution.IsEnabledGcPressureInspection;
      GcPressureTimeThreshold = solution.GcPressureTimeThreshold;
      GcPressureRatioThreshold = solution.GcPressureRatioThreshold;
      GcPressureIssuesCount = solution.GcPressureIssuesCount;
      IsEnabledSqlCommandDurationInspection = solution.IsEnabledSqlCommandDurationInspection;
      SqlCommandDurationInspectionThreshold = solution.SqlCommandDurationInspectionThreshold;
      IsEnabledSqlCommandCountInspection = solution.IsEnabledSqlCommandCountInspection;
      SqlCommandCountInspectionThreshold = solution.SqlCommandCountInspectionThreshold;
      IsEnabledSqlRecordCountInspection = solution.IsEnabledSqlRecordCountInspection;
      SqlRecordCountInspectionThreshold = solution.SqlRecordCountInspectionThreshold;
      IsEnabledSqlConnectionCountInspection = solution.IsEnabledSqlConnectionCountInspection;
      SqlConnectionCountInspectionThreshold = solution.SqlConnectionCountInspectionThreshold;
      IsEnabledAspControllerActionDurationInspection = solution.IsEnabledAspControllerActionDurationInspection;
      AspControllerActionDurationInspectionThreshold = solution.AspControllerActionDurationInspectionThreshold;
      IsEnabledAspHandlerDurationInspection = solution.IsEnabledAspHandlerDurationInspection;
      AspHandlerDurationInspectionThreshold = solution.AspHandlerDurationInspectionThreshold;
      IsEnabledAspViewComponentDurationInspection = solution.IsEnabledAspViewComponentDurationInspection;
      AspViewComponentDurationInspectionThreshold = solution.AspViewComponentDurationInspectionThreshold;
      AspInspectionsHidden = solution.AspInspectionsHidden;
      PerformanceHotspotsHidden = solution.PerformanceHotspotsHidden;
      UiFreezeInspectionsHidden = solution.UiFreezeInspectionsHidden;
      GcPressureHidden = solution.GcPressureHidden;
      SqlInspectionsHidden = solution.SqlInspectionsHidden;
      // Taken from the injected IFilterSettings rather than from the solution, so filter state
      // follows whichever implementation is registered for that interface.
      FilterState = myFilterSettings.FilterState;
      ShowSqlDisabledMessage = solution.ShowSqlDisabledMessage;
      DoNotAskMuteReason = solution.DoNotAskMuteReason;
    }

    public IReadonlyProperty<MonitoringStartMode> StartMode { get; }
    public IReadonlyProperty<int> RefreshInterval { get; }
    public IReadonlyProperty<MetricsProviderInfo> MetricsProviderInfo { get; }
    public IReadonlyProperty<CountersProviderInfo[]> EventCountersProviders { get; }
    public IReadonlyProperty<bool> IsEnabledKernelProvider { get; }
    public IReadonlyProperty<bool> IsEnabledPerformanceHotspotInspection { get; }
    /// <summary>
    /// Thresholds and hidden flags are IViewableProperty, while enable flags and counts are
    /// read-only; setting a threshold here sets it on the solution's own property, since the
    /// reference is shared.
    /// </summary>
    public IViewableProperty<TimeSpan> PerformanceHotspotInspectionThreshold { get; }
    public IReadonlyProperty<int> PerformanceHotspotIssuesCount { get; }
    public IReadonlyProperty<bool> IsEnabledUiFreezeInspection { get; }
    public IViewableProperty<TimeSpan> UiFreezeInspectionThreshold { get; }
    public IReadonlyProperty<int> UiFreezeIssuesCount { get; }
    public IReadonlyProperty<bool> IsEnabledGcPressureInspection { get; }
    public IReadonlyProperty<TimeSpan> GcPressureTimeThreshold { get; }
    public IReadonlyProperty<double> GcPressureRatioThreshold { get; }
    public IReadonlyProperty<int> GcPressureIssuesCount { get; }
    public IReadonlyProperty<bool> IsEnabledSqlCommandDurationInspection { get; }
    public IViewableProperty<TimeSpan> SqlCommandDurationInspectionThreshold { get; }
    public IReadonlyProperty<bool> IsEnabledSqlCommandCountInspection { get; }
    public IViewableProperty<long> SqlCommandCountInspectionThreshold { get; }
    public IReadonlyProperty<bool> IsEnabledSqlRecordCountInspection { get; }
    public IViewableProperty<long> SqlRecordCountInspectionThreshold { get; }
    public IReadonlyProperty<bool> IsEnabledSqlConnectionCountInspection { get; }
    public IViewableProperty<long> SqlConnectionCountInspectionThreshold { get; }
    public IReadonlyProperty<bool> IsEnabledAspControllerActionDurationInspection { get; }
    public IViewableProperty<TimeSpan> AspControllerActionDurationInspectionThreshold { get; }
    public IReadonlyProperty<bool> IsEnabledAspHandlerDurationInspection { get; }
    public IViewableProperty<TimeSpan> AspHandlerDurationInspectionThreshold { get; }
    public IReadonlyProperty<bool> IsEnabledAspViewComponentDurationInspection { get; }
    public IViewableProperty<TimeSpan> AspViewComponentDurationInspectionThreshold { get; }
    public IViewableProperty<bool> AspInspectionsHidden { get; }
    public IViewableProperty<bool> PerformanceHotspotsHidden { get; }
    public IViewableProperty<bool> UiFreezeInspectionsHidden { get; }
    public IViewableProperty<bool> GcPressureHidden { get; }
    public IViewableProperty<bool> SqlInspectionsHidden { get; }
    public IReadonlyProperty<FilterState> FilterState { get; }
    public IReadonlyProperty<bool> ShowSqlDisabledMessage { get; }
    public IViewableProperty<bool> DoNotAskMuteReason { get; }

    /// <summary>
    /// Only forwards the filter; this class keeps no filter list, and any change becomes visible
    /// through FilterState once the filter settings publish it.
    /// </summary>
    public void AddExcludeFilter(IssueFilter filter)
    {
      myFilterSettings.AddExcludeFilter(filter);
    }
  }

  /// <summary>
  /// Used only for the wiring its constructor sets up; it holds no fields, and the flows last until
  /// the given lifetime ends.
  /// </summary>
  [UsedImplicitly]
  public class BackendOptionsExporter
  {
    public BackendOptionsExporter(DpaProtocolSolution solution, MonitoringProtocolModel model, Lifetime lifetime)
    {
      // Each option is wired in both directions, so a change on either side reaches the other. The
      // solution-to-model flow is attached first, so the model takes the solution's current value
      // before the reverse flow exists.
      solution.ToolwindowAutoOpen.FlowInto(lifetime, model.ToolwindowAutoOpen);
      model.ToolwindowAutoOpen.FlowInto(lifetime, solution.ToolwindowAutoOpen);
      solution.ShowTotalMemory.FlowInto(lifetime, model.ShowTotalMemory);
      model.ShowTotalMemory.FlowInto(lifetime, solution.ShowTotalMemory);
    }
  }

  /// <summary>
  /// Keeps a local copy of the solution's filter state that changes only on the main thread.
  /// Exclude filters are sent to the solution as a signal rather than written into that state.
  /// </summary>
  public class MonitoringBackendFilterSettings : IFilterSettings
  {
    private readonly DpaProtocolSolution mySolution;
    public MonitoringBackendFilterSettings(DpaProtocolSolution solution, IShellLocks locks, Lifetime lifetime)
    {
      mySolution = solution;

      // Starts with two empty issue-filter lists, so readers get a non-null state before the first
      // update arrives from the solution.
      var filterStateProperty = new ViewableProperty<FilterState>(
        new FilterState(EmptyList<IssueFilter>.Instance, EmptyList<IssueFilter>.Instance));
      FilterState = filterStateProperty;
      // SwitchToMainThread uses the shell locks to move each update from the solution onto the
      // main thread. Subscribers of FilterState are therefore notified there, and the subscription
      // ends with the lifetime.
      solution.MonitoringFilterState.SwitchToMainThread(lifetime, locks).Advise(lifetime, filterState =>
      {
        filterStateProperty.Value = filterState;
      });
    }

    public IReadonlyProperty<FilterState> FilterState { get; }

    /// <summary>
    /// Fires the solution's signal only. FilterState changes later, and only if the solution
    /// publishes a new MonitoringFilterState that then passes through the main-thread hop above.
    /// </summary>
    public void AddExcludeFilter(IssueFilter filter)
    {
      mySolution.AddExcludeFilter.Fire(filter);
    }
  }

  /// <summary>
  /// Statistics sink for one monitoring session. Every method fires the matching
  /// MonitoringProtocolStatistics signal with this session's id attached, either alone or as a
  /// tuple of the id and the event data.
  /// </summary>
  public class MonitoringSessionStatisticsProxy : IMonitoringSessionStatistics
  {
    private static readonly ILogger ourLogger = Logger.GetLogger<MonitoringSessionStatisticsProxy>();

    private readonly MonitoringProtocolStatistics myStatistics;
    /// <summary>
    /// Fixed for the proxy's life and set by MonitoringStatisticsProxy, so events from different
    /// sessions can be told apart on the receiving side.
    /// </summary>
    private readonly StatisticsSessionId myId;

    public MonitoringSessionStatisticsProxy(MonitoringProtocolStatistics statistics, StatisticsSessionId id)
    {
      myStatistics = statistics;
      myId = id;
    }

    public void OnSessionStarted(bool native)
    {
      // The native flag travels with the id as the tuple (id, native).
      myStatistics.OnSessionStarted.Fire((myId, native));
    }

    public void OnMemorySnapshot()
    {
      myStatistics.OnMemorySnapshot.Fire(myId);
    }

    public void OnStartProfiling(MonitoringStartProfilingType type)
    {
      myStatistics.OnStartProfiling.Fire((myId, type));
    }

    public void OnGetCallStacks()
    {
      myStatistics.OnGetCallStacks.Fire(myId);
    }

    public void ReportIssuesCounts(MonitoringIssuesCounts monitoringIssuesCounts)
    {
      myStatistics.ReportIssuesCounts.Fire((myId, monitoringIssuesCounts));
    }

    public void OnIssueSelected(MonitoringIssueKind kind)
    {
      myStatistics.OnIssueSelected.Fire((myId, kind));
    }

    public void OnIssueDefaultAction(MonitoringIssueKind kind)
    {
      myStatistics.OnIssueDefaultAction.Fire((myId, kind));
    }

    public void OnSelectRangeForIssue(MonitoringIssueKind kind)
    {
      myStatistics.OnSelectRangeForIssue.Fire((myId, kind));
    }

    public void OnShowDataForIssueRange(MonitoringIssueKind kind)
    {
      myStatistics.OnShowDataForIssueRange.Fire((myId, kind));
    }

    public void OnExplainWithAI(MonitoringIssueKind kind)
    {
      myStatistics.OnExplainWithAI.Fire((myId, kind));
    }

    public void OnFixWithAI(MonitoringIssueKind kind)
    {
      myStatistics.OnFixWithAI.Fire((myId, kind));
    }

    public void OnActionNavigateTo(MonitoringIssueKind kind)
    {
      myStatistics.OnActionNavigateTo.Fire((myId, kind));
    }

    public void OnActionSetThreshold(MonitoringIssueKind kind)
    {
      myStatistics.OnActionSetThreshold.Fire((myId, kind));
    }

    public void OnActionSuppress(MonitoringIssueKind kind)
    {
      myStatistics.OnActionSuppress.Fire((myId, kind));
    }

    public void OnActionSetSuppressReason(MonitoringIssueKind kind, IssueSuppressReason reason)
    {
      // Events with two arguments nest them as an inner tuple, so the payload is (id, (kind,
      // reason)) rather than a flat triple; OnActionFilter and OnActionDetailsHelp use the same
      // shape.
      myStatistics.OnActionSetSuppressReason.Fire((myId, (kind, reason)));
    }

    public void OnActionFilter(MonitoringIssueKind kind, FilterType filterType)
    {
      myStatistics.OnActionFilter.Fire((myId, (kind, filterType)));
    }

    public void OnActionDetailsHelp(MonitoringIssueKind kind, HelpTarget helpTarget)
    {
      myStatistics.OnActionDetailsHelp.Fire((myId, (kind, helpTarget)));
    }

    public void OnShowAllData()
    {
      myStatistics.OnShowAllData.Fire(myId);
    }

    public void OnRangeManuallySelected()
    {
      myStatistics.OnRangeManuallySelected.Fire(myId);
    }
    public void OnShowDataForManualRange()
    {
      myStatistics.OnShowDataForManualRange.Fire(myId);
    }

    public void OnClearRange()
    {
      myStatistics.OnClearRange.Fire(myId);
    }

    public void OnMoveToEnd()
    {
      myStatistics.OnMoveToEnd.Fire(myId);
    }

    public void OnPaywallShown()
    {
      myStatistics.OnPaywallShown.Fire(myId);
    }

    public void OnPaywallRejected()
    {
      myStatistics.OnPaywallRejected.Fire(myId);
    }

    public void OnPaywallStartTrial()
    {
      myStatistics.OnPaywallStartTrial.Fire(myId);
    }

    public void OnPaywallBuy()
    {
      {
        myStatistics.OnPaywallBuy.Fire(myId);
      }
    }

    public void OnSessionSelection()
    {
      myStatistics.OnSessionSelection.Fire(myId);
    }

    public void OnTabActivated(MonitoringTab tab)
    {
      myStatistics.OnTabActivated.Fire((myId, tab));
    }

    public void OnMuteIssue(MonitoringIssueKind kind)
    {
      myStatistics.OnMuteIssue.Fire((myId, kind));
    }

    public void OnUnmuteIssue(MonitoringIssueKind kind)
    {
      myStatistics.OnUnmuteIssue.Fire((myId, kind));
    }

    /// <summary>
    /// The same id that is stamped on every event this proxy fires.
    /// </summary>
    public StatisticsSessionId Id => myId;
  }

  /// <summary>
  /// Factory for per-session statistics proxies. All proxies share one statistics model and differ
  /// only by an id taken from a counter.
  /// </summary>
  [UsedImplicitly]
  public class MonitoringStatisticsProxy : IMonitoringSolutionStatistics
  {
    private readonly MonitoringProtocolStatistics myStatistics;
    // We're not too fussed about thread safety here, and we also don't want to require the shell lock for something
    // this trivial
    private int myLastActivityId;

    public MonitoringStatisticsProxy(MonitoringProtocolStatistics statistics)
    {
      myStatistics = statistics;
      // Ids start at 1000000, so the first session gets 1000000 and the second gets 1000001.
      myLastActivityId = 1000000;
    }

    private StatisticsSessionId GetNewSessionId()
    {
      // Post-increment: the id takes the current counter value and the counter then advances. For
      // example, 1000000 is returned and 1000001 is stored for the next call.
      return new StatisticsSessionId(myLastActivityId++);
    }

    /// <summary>
    /// Each call takes the next id from the counter and binds it to a new proxy that shares this
    /// statistics model.
    /// </summary>
    public IMonitoringSessionStatistics CreateNewSession()
    {
      return new MonitoringSessionStatisticsProxy(myStatistics, GetNewSessionId());
    }
  }

  /// <summary>
  /// Re-exposes four RdCalls of the solution by reference. Calls made through this object use the
  /// same protocol endpoints as calls made on the solution itself.
  /// </summary>
  public class MonitoringProtocolSolution : IMonitoringProtocolSolution
  {
    public MonitoringProtocolSolution(DpaProtocolSolution dpaProtocolSolution)
    {
      GetMethodsWithDpaAttribute = dpaProtocolSolution.GetMethodsWithDpaAttribute;
      GetMethodDpaAttributes = dpaProtocolSolution.GetMethodDpaAttributes;
      SuppressIssue = dpaProtocolSolution.SuppressIssue;
      GetSource = dpaProtocolSolution.GetSource;
    }

    public RdCall<Unit, string[]> GetMethodsWithDpaAttribute { get; }
    public RdCall<MethodNamePartsStrings,
      global::DPA.Core.Processing.Impl.CodebaseFilterService.SuppressAttributeData[]> GetMethodDpaAttributes { get; }
    public RdCall<SuppressIssueArgs, Unit> SuppressIssue { get; }
    public RdCall<MethodNamePartsStrings, string> GetSource { get; }
  }
}
