/*
 * Declares the monitoring settings schema for the Rider integration and writes its
 * platform-dependent defaults. MonitoringSettings holds one field per setting, each with an
 * attribute-given default and a resource description, plus static expression accessors so callers
 * can name an entry without writing a new lambda. MonitoringDefaultSettings writes extra defaults
 * at a mount point. It sets an on/off flag for each counter provider name, maps the same names to
 * provider GUIDs, and turns the kernel provider and three inspections on only under Windows.
 * IsCounterCollectionDeadlockProne is shared by both classes, and its negation is the default for
 * four of the counter flags.
 */
using System;
using System.Linq.Expressions;
using System.Reflection;
using DPA.Monitoring.Counters.CountersProviders;
using DPA.Monitoring.Resources;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.Parts;
using JetBrains.Application.Settings;
using JetBrains.Application.Settings.Implementation;
using JetBrains.DataFlow;
using JetBrains.Util;

namespace JetBrains.DPA.Ide.Rider.Monitoring.Settings
{
  [SettingsKey(typeof(Missing), typeof(Strings), nameof(Strings.Settings_Description))]
  public class MonitoringSettings
  {
    /// <summary>
    /// Evaluated on every access rather than cached. It is true on any platform other than Windows.
    /// InitDefaultSettings negates it, so on Linux the runtime and ASP.NET Core counter flags
    /// default to false and on Windows to true.
    /// </summary>
    public static bool IsCounterCollectionDeadlockProne => !PlatformUtil.IsRunningUnderWindows;

    /// <summary>
    /// Keyed by counter provider name, with true meaning that provider's counters are enabled. The
    /// defaults use each provider's ProviderName as the key, and CounterProvidersGuids uses the
    /// same names, so a provider added here needs a matching entry there.
    /// </summary>
    [SettingsIndexedEntry(typeof(Strings), nameof(Strings.Settings_Counters_Description))]
    public IIndexedEntry<string, bool> Counters;
    
    /// <summary>
    /// Maps the provider names used as keys in Counters to each provider's GUID. The defaults fill
    /// it from each provider type's ProviderGuid.
    /// </summary>
    [SettingsIndexedEntry(typeof(Strings), nameof(Strings.Settings_CounterProvidersGuids_Description))]
    public IIndexedEntry<string, Guid> CounterProvidersGuids;

    [SettingsIndexedEntry(typeof(Strings), nameof(Strings.Settings_Metric_Description))]
    public IIndexedEntry<string, bool> Metrics;

    /// <summary>
    /// Defaults to 1. The unit is not fixed here, so check the code that reads it before changing
    /// the default.
    /// </summary>
    [SettingsEntry(1, typeof(Strings), nameof(Strings.Settings_RefreshInterval_Description))]
    public int CountersRefreshInterval;

    /// <summary>
    /// Default limits are 1000 for time series and 10 for histograms.
    /// </summary>
    [SettingsEntry(1000, typeof(Strings), nameof(Strings.Settings_MaxTimeSeries_Description))]
    public int MaxTimeSeries;

    [SettingsEntry(10, typeof(Strings), nameof(Strings.Settings_MaxHistograms_Description))]
    public int MaxHistograms;

    /// <summary>
    /// Defaults to OFF, the Rider model's start mode enum value.
    /// </summary>
    [SettingsEntry(JetBrains.Rider.Model.MonitoringStartMode.OFF, typeof(Strings), nameof(Strings.Settings_MonitoringStartMode_Description))]
    public JetBrains.Rider.Model.MonitoringStartMode StartMode;

    [SettingsEntry(false, typeof(Strings), nameof(Strings.Settings_MonitoringAutoOpenDescription))]
    public bool ToolwindowAutoOpen;

    [SettingsEntry(true, typeof(Strings), nameof(Strings.Settings_MonitoringShowTotalMemory))]
    public bool ShowTotalMemory;

    /// <summary>
    /// The attribute default is true, but InitDefaultSettings writes false for this and the three
    /// IsEnabled inspection flags below whenever the platform is not Windows.
    /// </summary>
    [SettingsEntry(true, typeof(Strings), nameof(Strings.MonitoringSettings_IsEnabledKernelProvider))]
    public bool IsEnabledKernelProvider;

    [SettingsEntry(false, typeof(Strings), nameof(Strings.MonitoringSettings_DoNotAskMuteReason))]
    public bool DoNotAskMuteReason;
    
    [SettingsEntry(true, typeof(Strings), nameof(Strings.MonitoringSettings_IsEnabledPerformanceHotspotInspection))]
    public bool IsEnabledPerformanceHotspotInspection;
    
    [SettingsEntry(true, typeof(Strings), nameof(Strings.MonitoringSettings_IsEnabledUiFreezeInspection))]
    public bool IsEnabledUiFreezeInspection;
    
    [SettingsEntry(true, typeof(Strings), nameof(Strings.MonitoringSettings_IsEnabledGcPressureInspection))]
    public bool IsEnabledGcPressureInspection;

    /// <summary>
    /// The int literal 4 is stored in a double field; the ratio threshold below defaults to 0.20.
    /// </summary>
    [SettingsEntry(4, typeof(Strings), nameof(Strings.MonitoringSettings_GcPressureTimeThreshold))]
    public double GcPressureTimeThreshold;
    
    [SettingsEntry(0.20d, typeof(Strings), nameof(Strings.MonitoringSettings_GcPressureRatioThreshold))]
    public double GcPressureRatioThreshold;

    /// <summary>
    /// Defaults to int.MaxValue, unlike the UI freeze and hotspot issue counts, which default to 10
    /// and 5.
    /// </summary>
    [SettingsEntry(int.MaxValue, typeof(Strings), nameof(Strings.MonitoringSettings_GcPressureIssuesCount))]
    public int GcPressureIssuesCount;

    [SettingsEntry(10, typeof(Strings), nameof(Strings.MonitoringSettings_UiFreezeIssuesCount))]
    public int UiFreezeIssuesCount;
    
    /// <summary>
    /// The UI freeze and performance hotspot thresholds both default to 0.5.
    /// </summary>
    [SettingsEntry(0.5d, typeof(Strings), nameof(Strings.MonitoringSettings_UiFreezeInspectionThreshold))]
    public double UiFreezeInspectionThreshold;

    [SettingsEntry(5, typeof(Strings), nameof(Strings.MonitoringSettings_PerformanceHotspotIssuesCount))]
    public int PerformanceHotspotIssuesCount;

    [SettingsEntry(0.5d, typeof(Strings), nameof(Strings.MonitoringSettings_PerformanceHotspotInspectionThreshold))]
    public double PerformanceHotspotInspectionThreshold;
    
    /// <summary>
    /// These Hidden flags all default to false.
    /// </summary>
    [SettingsEntry(false, typeof(Strings), nameof(Strings.MonitoringSettings_AspInspectionHidden))]
    public bool AspInspectionsHidden;    
    
    [SettingsEntry(false, typeof(Strings), nameof(Strings.MonitoringSettings_PerformanceHotspotInspectionHidden))]
    public bool PerformanceHotspotsHidden;
    
    [SettingsEntry(false, typeof(Strings), nameof(Strings.MonitoringSettings_UiFreezeInspectionHidden))]
    public bool UiFreezeInspectionsHidden;
    
    [SettingsEntry(false, typeof(Strings), nameof(Strings.MonitoringSettings_GcPressureInspectionHidden))]
    public bool GcPressureHidden;
    
    [SettingsEntry(false, typeof(Strings), nameof(Strings.MonitoringSettings_GcPressureInspectionHidden))]
    public bool SqlInspectionsHidden;

    /// <summary>
    /// Each accessor is a static read-only expression over exactly one field, built once when the
    /// class is initialized. They are passed to settings calls such as SetValue in place of inline
    /// lambdas. The field and its accessor must keep the same type, or the generic parameters will
    /// not match.
    /// </summary>
    public static readonly Expression<Func<MonitoringSettings, IIndexedEntry<string, bool>>> CountersExpr = key => key.Counters;
    public static readonly Expression<Func<MonitoringSettings, IIndexedEntry<string, Guid>>> CounterProvidersGuidsExpr = key => key.CounterProvidersGuids;
    public static readonly Expression<Func<MonitoringSettings, IIndexedEntry<string, bool>>> MetricsExpr = key => key.Metrics;
    public static readonly Expression<Func<MonitoringSettings, int>> CountersRefreshIntervalExpr = key => key.CountersRefreshInterval;
    public static readonly Expression<Func<MonitoringSettings, int>> MaxTimeSeriesExpr = key => key.MaxTimeSeries;
    public static readonly Expression<Func<MonitoringSettings, int>> MaxHistogramsExpr = key => key.MaxHistograms;
    public static readonly Expression<Func<MonitoringSettings, JetBrains.Rider.Model.MonitoringStartMode>> StartModeExpr = key => key.StartMode;
    public static readonly Expression<Func<MonitoringSettings, bool>> ToolwindowAutoOpenExpr = key => key.ToolwindowAutoOpen;
    public static readonly Expression<Func<MonitoringSettings, bool>> ShowTotalMemoryExpr = key => key.ShowTotalMemory;
    public static readonly Expression<Func<MonitoringSettings, bool>> IsEnabledKernelProviderExpr = key => key.IsEnabledKernelProvider;
    public static readonly Expression<Func<MonitoringSettings, bool>> DoNotAskMuteReasonExpr = key => key.DoNotAskMuteReason;
    
    /// <summary>
    /// Accessors for the inspection switches; InitDefaultSettings writes these three and the kernel
    /// provider accessor per platform.
    /// </summary>
    public static readonly Expression<Func<MonitoringSettings, bool>> IsEnabledPerformanceHotspotInspectionExpr = key => key.IsEnabledPerformanceHotspotInspection;
    public static readonly Expression<Func<MonitoringSettings, bool>> IsEnabledUiFreezeInspectionExpr = key => key.IsEnabledUiFreezeInspection;
    public static readonly Expression<Func<MonitoringSettings, bool>> IsEnabledGcPressureInspectionExpr = key => key.IsEnabledGcPressureInspection;
    
    /// <summary>
    /// Accessors for the numeric thresholds and issue counts, typed double or int to match their
    /// fields.
    /// </summary>
    public static readonly Expression<Func<MonitoringSettings, double>> GcPressureTimeThresholdExpr = key => key.GcPressureTimeThreshold;
    public static readonly Expression<Func<MonitoringSettings, double>> GcPressureRatioThresholdExpr = key => key.GcPressureRatioThreshold;
    public static readonly Expression<Func<MonitoringSettings, int>> GcPressureIssuesCountExpr = key => key.GcPressureIssuesCount;
    public static readonly Expression<Func<MonitoringSettings, int>> UiFreezeIssuesCountExpr = key => key.UiFreezeIssuesCount;
    public static readonly Expression<Func<MonitoringSettings, double>> UiFreezeInspectionThresholdExpr = key => key.UiFreezeInspectionThreshold;
    public static readonly Expression<Func<MonitoringSettings, int>> PerformanceHotspotIssuesCountExpr = key => key.PerformanceHotspotIssuesCount;
    public static readonly Expression<Func<MonitoringSettings, double>> PerformanceHotspotInspectionThresholdExpr = key => key.PerformanceHotspotInspectionThreshold;
    /// <summary>
    /// Accessors for the per-category Hidden flags.
    /// </summary>
    public static readonly Expression<Func<MonitoringSettings, bool>> AspInspectionsHiddenExpr = key => key.AspInspectionsHidden;
    public static readonly Expression<Func<MonitoringSettings, bool>> PerformanceHotspotsHiddenExpr = key => key.PerformanceHotspotsHidden;
    public static readonly Expression<Func<MonitoringSettings, bool>> UiFreezeInspectionsHiddenExpr = key => key.UiFreezeInspectionsHidden;
    public static readonly Expression<Func<MonitoringSettings, bool>> GcPressureHiddenExpr = key => key.GcPressureHidden;
    public static readonly Expression<Func<MonitoringSettings, bool>> SqlInspectionsHiddenExpr = key => key.SqlInspectionsHidden;
  }
  
  /// <summary>
  /// Registered as a shell component so the settings system can find it and call
  /// InitDefaultSettings for MonitoringSettings.
  /// </summary>
  [ShellComponent(Instantiation.DemandAnyThreadSafe)]
  internal class MonitoringDefaultSettings : HaveDefaultSettings<MonitoringSettings>
  {
    /// <summary>
    /// Has no state of its own. The schema and logger go straight to the HaveDefaultSettings base.
    /// </summary>
    public MonitoringDefaultSettings([NotNull] ISettingsSchema settingsSchema, [NotNull] ILogger logger)
      : base(settingsSchema, logger)
    {
    }

    /// <summary>
    /// Writes defaults into the given mount point in three groups: counter on/off flags, provider
    /// GUIDs, then the platform-dependent switches. For example, on Windows
    /// IsCounterCollectionDeadlockProne is false, so the System.Runtime flag is !false, which is
    /// true. On macOS or Linux it is !true, which is false.
    /// </summary>
    public override void InitDefaultSettings(ISettingsStorageMountPoint mountPoint)
    {
      SetIndexedValue(mountPoint, (MonitoringSettings key) => key.Counters, SystemRuntimeProvider.ProviderName, !MonitoringSettings.IsCounterCollectionDeadlockProne);
      SetIndexedValue(mountPoint, (MonitoringSettings key) => key.Counters, MicrosoftAspNetCoreHostingProvider.ProviderName, !MonitoringSettings.IsCounterCollectionDeadlockProne);
      SetIndexedValue(mountPoint, (MonitoringSettings key) => key.Counters, MicrosoftAspNetCoreHttpConnectionsProvider.ProviderName, !MonitoringSettings.IsCounterCollectionDeadlockProne);
      SetIndexedValue(mountPoint, (MonitoringSettings key) => key.Counters, MicrosoftAspNetCoreServerKestrelProvider.ProviderName, !MonitoringSettings.IsCounterCollectionDeadlockProne);
      
      // These five providers (HTTP, name resolution, security, sockets and Entity Framework Core)
      // default to off on every platform, whatever the deadlock check says.
      SetIndexedValue(mountPoint, (MonitoringSettings key) => key.Counters, SystemNetHttpProvider.ProviderName, false);
      SetIndexedValue(mountPoint, (MonitoringSettings key) => key.Counters, SystemNetNameResolutionProvider.ProviderName, false);
      SetIndexedValue(mountPoint, (MonitoringSettings key) => key.Counters, SystemNetSecurityProvider.ProviderName, false);
      SetIndexedValue(mountPoint, (MonitoringSettings key) => key.Counters, SystemNetSocketsProvider.ProviderName, false);
      SetIndexedValue(mountPoint, (MonitoringSettings key) => key.Counters, MicrosoftEntityFrameworkCoreProvider.ProviderName, false);
      
      // Every provider that got a flag above also gets its GUID here, keyed by the same
      // ProviderName. Adding a provider takes a line in both groups.
      SetIndexedValue(mountPoint, (MonitoringSettings key) => key.CounterProvidersGuids, SystemRuntimeProvider.ProviderName, SystemRuntimeProvider.ProviderGuid);
      SetIndexedValue(mountPoint, (MonitoringSettings key) => key.CounterProvidersGuids, MicrosoftAspNetCoreHostingProvider.ProviderName, MicrosoftAspNetCoreHostingProvider.ProviderGuid);
      SetIndexedValue(mountPoint, (MonitoringSettings key) => key.CounterProvidersGuids, MicrosoftAspNetCoreHttpConnectionsProvider.ProviderName, MicrosoftAspNetCoreHttpConnectionsProvider.ProviderGuid);
      SetIndexedValue(mountPoint, (MonitoringSettings key) => key.CounterProvidersGuids, MicrosoftAspNetCoreServerKestrelProvider.ProviderName, MicrosoftAspNetCoreServerKestrelProvider.ProviderGuid);
      
      SetIndexedValue(mountPoint, (MonitoringSettings key) => key.CounterProvidersGuids, SystemNetHttpProvider.ProviderName, SystemNetHttpProvider.ProviderGuid);
      SetIndexedValue(mountPoint, (MonitoringSettings key) => key.CounterProvidersGuids, SystemNetNameResolutionProvider.ProviderName, SystemNetNameResolutionProvider.ProviderGuid);
      SetIndexedValue(mountPoint, (MonitoringSettings key) => key.CounterProvidersGuids, SystemNetSecurityProvider.ProviderName, SystemNetSecurityProvider.ProviderGuid);
      SetIndexedValue(mountPoint, (MonitoringSettings key) => key.CounterProvidersGuids, SystemNetSocketsProvider.ProviderName, SystemNetSocketsProvider.ProviderGuid);
      SetIndexedValue(mountPoint, (MonitoringSettings key) => key.CounterProvidersGuids, MicrosoftEntityFrameworkCoreProvider.ProviderName, MicrosoftEntityFrameworkCoreProvider.ProviderGuid);


      // The kernel provider and the performance hotspot, UI freeze and GC pressure inspections
      // follow the platform. Under Windows they are written as true, matching their attribute
      // defaults.
      if (PlatformUtil.IsRunningUnderWindows)
      {
        SetValue(mountPoint, MonitoringSettings.IsEnabledKernelProviderExpr, true);
        SetValue(mountPoint, MonitoringSettings.IsEnabledPerformanceHotspotInspectionExpr, true);
        SetValue(mountPoint, MonitoringSettings.IsEnabledUiFreezeInspectionExpr, true);
        SetValue(mountPoint, MonitoringSettings.IsEnabledGcPressureInspectionExpr, true);
      }
      else
      {
        // Off Windows all four are written as false, overriding the true attribute defaults.
        SetValue(mountPoint, MonitoringSettings.IsEnabledKernelProviderExpr, false);
        SetValue(mountPoint, MonitoringSettings.IsEnabledPerformanceHotspotInspectionExpr, false);
        SetValue(mountPoint, MonitoringSettings.IsEnabledUiFreezeInspectionExpr, false);
        SetValue(mountPoint, MonitoringSettings.IsEnabledGcPressureInspectionExpr, false);
      }
    }

    /// <summary>
    /// Display name for this default-settings layer, taken from the localized resources.
    /// </summary>
    public override string Name => Strings.Settings_Default_Name;
  }
}
