/*
 * Exposes the monitoring settings a session reads, each as an observable property: how monitoring
 * starts and what the collector reads, whether each inspection is on with its threshold and issue
 * count, which issue groups are hidden, and the issue filters. Properties typed as viewable can be
 * changed as well as read and watched, while the read-only ones can only be read and watched.
 * Exclusions are added through AddExcludeFilter.
 */
using System;
using DPA.Core.DataCollector;
using DPA.Core.Processing.Impl;
using JetBrains.Collections.Viewable;
using JetBrains.Rider.Model;

namespace DPA.Core.Settings
{
  /// <summary>
  /// The monitoring's settings as a session reads them: when it starts, what the collector reads,
  /// which inspections are on with their thresholds and issue counts, which kinds of issue are
  /// hidden, and the issue filters.
  /// </summary>
  public interface IMonitoringSharedSettings
  {
    IReadonlyProperty<MonitoringStartMode> StartMode { get; }
    IReadonlyProperty<int> RefreshInterval { get; }
    IReadonlyProperty<MetricsProviderInfo> MetricsProviderInfo { get; }
    IReadonlyProperty<CountersProviderInfo[]> EventCountersProviders { get; }
    IReadonlyProperty<bool> IsEnabledKernelProvider { get; }
    IReadonlyProperty<bool> IsEnabledPerformanceHotspotInspection { get; }
    /// <summary>
    /// The hotspot threshold is viewable and so can be set through this interface, like the UI
    /// freeze, SQL and ASP thresholds, while every enable flag stays read-only.
    /// </summary>
    IViewableProperty<TimeSpan> PerformanceHotspotInspectionThreshold { get; }
    IReadonlyProperty<int> PerformanceHotspotIssuesCount { get; }
    IReadonlyProperty<bool> IsEnabledUiFreezeInspection { get; }
    IViewableProperty<TimeSpan> UiFreezeInspectionThreshold { get; }
    IReadonlyProperty<int> UiFreezeIssuesCount { get; }
    IReadonlyProperty<bool> IsEnabledGcPressureInspection { get; }
    /// <summary>
    /// GC pressure is the one inspection with two thresholds, a time and a ratio, and neither of
    /// them can be set through this interface.
    /// </summary>
    IReadonlyProperty<TimeSpan> GcPressureTimeThreshold { get; }
    IReadonlyProperty<double> GcPressureRatioThreshold { get; }
    IReadonlyProperty<int> GcPressureIssuesCount { get; }
    IReadonlyProperty<bool> IsEnabledSqlCommandDurationInspection { get; }
    IViewableProperty<TimeSpan> SqlCommandDurationInspectionThreshold { get; }
    IReadonlyProperty<bool> IsEnabledSqlCommandCountInspection { get; }
    IViewableProperty<long> SqlCommandCountInspectionThreshold { get; }
    IReadonlyProperty<bool> IsEnabledSqlRecordCountInspection { get; }
    IViewableProperty<long> SqlRecordCountInspectionThreshold { get; }
    IReadonlyProperty<bool> IsEnabledSqlConnectionCountInspection { get; }
    IViewableProperty<long> SqlConnectionCountInspectionThreshold { get; }
    IReadonlyProperty<bool> IsEnabledAspControllerActionDurationInspection { get; }
    IViewableProperty<TimeSpan> AspControllerActionDurationInspectionThreshold { get; }
    IReadonlyProperty<bool> IsEnabledAspHandlerDurationInspection { get; }
    IViewableProperty<TimeSpan> AspHandlerDurationInspectionThreshold { get; }
    IReadonlyProperty<bool> IsEnabledAspViewComponentDurationInspection { get; }
    IViewableProperty<TimeSpan> AspViewComponentDurationInspectionThreshold { get; }
    /// <summary>
    /// All the hidden flags are viewable, so a session can both toggle them and observe their
    /// changes.
    /// </summary>
    IViewableProperty<bool> AspInspectionsHidden { get; }
    IViewableProperty<bool> PerformanceHotspotsHidden { get; }
    IViewableProperty<bool> UiFreezeInspectionsHidden { get; }
    IViewableProperty<bool> GcPressureHidden { get; }
    IViewableProperty<bool> SqlInspectionsHidden { get; }
    /// <summary>
    /// The filter state is read-only here; the only filter change this interface offers is
    /// AddExcludeFilter.
    /// </summary>
    IReadonlyProperty<FilterState> FilterState { get; }
    IReadonlyProperty<bool> ShowSqlDisabledMessage { get; }
    IViewableProperty<bool> DoNotAskMuteReason { get; }

    /// <summary>Hides the issues the filter matches from now on.</summary>
    void AddExcludeFilter(IssueFilter filter);
  }
}
