/*
 * Declares the monitoring settings key. It has three indexed dictionaries keyed by name: provider
 * flags, provider GUIDs and metric flags. It also has scalar entries for the refresh interval, the
 * time series and histogram limits, the start mode, tool window auto open and the performance
 * profiling mode. Each scalar entry takes its default from its attribute. Each field is paired
 * with a static expression that selects it, so callers can bind to a setting by passing the
 * expression, as MonitoringSharedSettings does with StartModeExpr.
 */
using System;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;
using DPA.Monitoring.Common;
using DPA.Monitoring.Resources;
using JetBrains.Application;
using JetBrains.Application.Settings;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rider.Model;
using JetBrains.Util;

namespace DPA.Monitoring.Settings
{
  [SettingsKey(typeof(Missing), typeof(Strings), nameof(DPA.Monitoring.Resources.Strings.Settings_Description))]
  public class MonitoringSettings
  {
    /// <summary>
    /// Maps a counter provider name to an enabled flag. MonitoringDefaultSettings fills it with one
    /// false entry per known provider.
    /// </summary>
    [SettingsIndexedEntry(typeof(Strings), nameof(Strings.Settings_Counters_Description))]
    public IIndexedEntry<string, bool> Counters;

    public static readonly Expression<Func<MonitoringSettings, IIndexedEntry<string, bool>>> CountersExpr =
      key => key.Counters;

    /// <summary>
    /// Maps the same provider names to their GUIDs. It is seeded alongside Counters in the default
    /// layer.
    /// </summary>
    [SettingsIndexedEntry(typeof(Strings), nameof(Strings.Settings_CounterProvidersGuids_Description))]
    public IIndexedEntry<string, Guid> CounterProvidersGuids;

    public static readonly Expression<Func<MonitoringSettings, IIndexedEntry<string, Guid>>>
      CounterProvidersGuidsExpr = key => key.CounterProvidersGuids;

    /// <summary>
    /// Maps a metric name to an enabled flag. MonitoringDefaultSettings writes no defaults for this
    /// entry.
    /// </summary>
    [SettingsIndexedEntry(typeof(Strings), nameof(Strings.Settings_Metric_Description))]
    public IIndexedEntry<string, bool> Metrics;

    public static readonly Expression<Func<MonitoringSettings, IIndexedEntry<string, bool>>> MetricsExpr = key =>
      key.Metrics;

    /// <summary>
    /// Default of 1, taken from the attribute when no layer stores a value.
    /// </summary>
    [SettingsEntry(1, typeof(Strings), nameof(Strings.Settings_RefreshInterval_Description))]
    public int CountersRefreshInterval;

    public static readonly Expression<Func<MonitoringSettings, int>> CountersRefreshIntervalExpr = key =>
      key.CountersRefreshInterval;

    /// <summary>
    /// Defaults to 1000 here and to 10 for MaxHistograms below.
    /// </summary>
    [SettingsEntry(1000, typeof(Strings), nameof(Strings.Settings_MaxTimeSeries_Description))]
    public int MaxTimeSeries;

    public static readonly Expression<Func<MonitoringSettings, int>> MaxTimeSeriesExpr = key => key.MaxTimeSeries;

    [SettingsEntry(10, typeof(Strings), nameof(Strings.Settings_MaxHistograms_Description))]
    public int MaxHistograms;

    public static readonly Expression<Func<MonitoringSettings, int>> MaxHistogramsExpr = key => key.MaxHistograms;

    /// <summary>
    /// Enum defaults are written as constants in the attribute, the same as the numeric and bool
    /// defaults.
    /// </summary>
    [SettingsEntry(MonitoringStartMode.RunAndKeepMonitoring, typeof(Strings),
      nameof(Strings.Settings_MonitoringStartMode_Description))]
    public MonitoringStartMode StartMode;

    public static readonly Expression<Func<MonitoringSettings, MonitoringStartMode>> StartModeExpr = key =>
      key.StartMode;
    
    [SettingsEntry(false, typeof(Strings), nameof(Strings.Settings_MonitoringAutoOpenDescription))]
    public bool ToolwindowAutoOpen;

    public static readonly Expression<Func<MonitoringSettings, bool>> ToolwindowAutoOpenExpr = key =>
      key.ToolwindowAutoOpen;

    [SettingsEntry(PerformanceProfilingMode.Disabled, typeof(Strings),
      nameof(Strings.Settings_PerformanceProfilingMode_Description))]
    public PerformanceProfilingMode PerformanceProfilingMode;

    public static readonly Expression<Func<MonitoringSettings, PerformanceProfilingMode>>
      PerformanceProfilingModeExpr = key => key.PerformanceProfilingMode;
  }
}
