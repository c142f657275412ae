/*
 * Exposes the monitoring's localized texts as static properties, each looking up the resource
 * named exactly like itself through one shared ResourceManager, in whatever culture Culture holds
 * at the moment of the read. Nothing is cached here beyond what ResourceManager caches itself, so
 * changing Culture affects every read after it.
 */
using System.Globalization;
using System.Resources;

namespace DPA.Monitoring.Resources
{
  /// <summary>The monitoring's localized strings, read from Strings.resx.</summary>
  public static class Strings
  {
    /// <summary>
    /// The base name must match the full name of the embedded resource in this assembly; if it does
    /// not, lookups throw MissingManifestResourceException rather than returning null. Being static
    /// readonly, the manager is created once, before the class is first used.
    /// </summary>
    private static readonly ResourceManager ourResourceManager = new ResourceManager("DPA.Monitoring.Resources.Strings", typeof(Strings).Assembly);

    /// <summary>
    /// Left null, lookups use the thread's CurrentUICulture. Being static, a value set here applies
    /// to every caller; a text missing in that culture falls back through the parent cultures to
    /// the neutral resources.
    /// </summary>
    public static CultureInfo Culture { get; set; }

    /// <summary>
    /// Returns null when the resource set has no entry with this name, so a property whose resx key
    /// is missing yields null instead of failing.
    /// </summary>
    private static string Get(string name) => ourResourceManager.GetString(name, Culture);

    /// <summary>
    /// Every property below passes its own name through nameof, so the property's name is its resx
    /// key, and renaming a property without renaming its entry in Strings.resx makes it return
    /// null. For example, MonitoringSettings_UiFreezeIssuesCount reads the entry
    /// MonitoringSettings_UiFreezeIssuesCount in the current Culture.
    /// </summary>
    public static string ExplainHotspotWithAITask => Get(nameof(ExplainHotspotWithAITask));
    public static string FixHotspotWithAITask => Get(nameof(FixHotspotWithAITask));
    public static string MonitoringSettings_AspInspectionHidden => Get(nameof(MonitoringSettings_AspInspectionHidden));
    public static string MonitoringSettings_DoNotAskMuteReason => Get(nameof(MonitoringSettings_DoNotAskMuteReason));
    public static string MonitoringSettings_GcPressureInspectionHidden => Get(nameof(MonitoringSettings_GcPressureInspectionHidden));
    public static string MonitoringSettings_GcPressureIssuesCount => Get(nameof(MonitoringSettings_GcPressureIssuesCount));
    public static string MonitoringSettings_GcPressureRatioThreshold => Get(nameof(MonitoringSettings_GcPressureRatioThreshold));
    public static string MonitoringSettings_GcPressureTimeThreshold => Get(nameof(MonitoringSettings_GcPressureTimeThreshold));
    public static string MonitoringSettings_IsEnabledGcPressureInspection => Get(nameof(MonitoringSettings_IsEnabledGcPressureInspection));
    public static string MonitoringSettings_IsEnabledKernelProvider => Get(nameof(MonitoringSettings_IsEnabledKernelProvider));
    public static string MonitoringSettings_IsEnabledPerformanceHotspotInspection => Get(nameof(MonitoringSettings_IsEnabledPerformanceHotspotInspection));
    public static string MonitoringSettings_IsEnabledUiFreezeInspection => Get(nameof(MonitoringSettings_IsEnabledUiFreezeInspection));
    public static string MonitoringSettings_PerformanceHotspotInspectionHidden => Get(nameof(MonitoringSettings_PerformanceHotspotInspectionHidden));
    public static string MonitoringSettings_PerformanceHotspotInspectionThreshold => Get(nameof(MonitoringSettings_PerformanceHotspotInspectionThreshold));
    public static string MonitoringSettings_PerformanceHotspotIssuesCount => Get(nameof(MonitoringSettings_PerformanceHotspotIssuesCount));
    public static string MonitoringSettings_UiFreezeInspectionHidden => Get(nameof(MonitoringSettings_UiFreezeInspectionHidden));
    public static string MonitoringSettings_UiFreezeInspectionThreshold => Get(nameof(MonitoringSettings_UiFreezeInspectionThreshold));
    public static string MonitoringSettings_UiFreezeIssuesCount => Get(nameof(MonitoringSettings_UiFreezeIssuesCount));
    public static string Settings_CounterProvidersGuids_Description => Get(nameof(Settings_CounterProvidersGuids_Description));
    public static string Settings_Counters_Description => Get(nameof(Settings_Counters_Description));
    public static string Settings_Default_Name => Get(nameof(Settings_Default_Name));
    public static string Settings_Description => Get(nameof(Settings_Description));
    public static string Settings_MaxHistograms_Description => Get(nameof(Settings_MaxHistograms_Description));
    public static string Settings_MaxTimeSeries_Description => Get(nameof(Settings_MaxTimeSeries_Description));
    public static string Settings_Metric_Description => Get(nameof(Settings_Metric_Description));
    public static string Settings_MonitoringAutoOpenDescription => Get(nameof(Settings_MonitoringAutoOpenDescription));
    public static string MonitoringOptionPageTitle => Get(nameof(MonitoringOptionPageTitle));
    public static string OptionsPage_MonitoringMode => Get(nameof(OptionsPage_MonitoringMode));
    /// <summary>
    /// The three start mode texts are separate keys read on every access, so a caller listing them
    /// gets each in the culture current at that read.
    /// </summary>
    public static string OptionsPage_StartMode_AlwaysOff => Get(nameof(OptionsPage_StartMode_AlwaysOff));
    public static string OptionsPage_StartMode_OnlyDuringDebug => Get(nameof(OptionsPage_StartMode_OnlyDuringDebug));
    public static string OptionsPage_StartMode_AlwaysOn => Get(nameof(OptionsPage_StartMode_AlwaysOn));
    public static string OptionsPage_Behavior => Get(nameof(OptionsPage_Behavior));
    public static string MonitoringOptionsPage_CollectorLimitSnapshotSize => Get(nameof(MonitoringOptionsPage_CollectorLimitSnapshotSize));
    public static string MonitoringOptionsPage_CollectorLimitSnapshotInfo => Get(nameof(MonitoringOptionsPage_CollectorLimitSnapshotInfo));
    public static string OptionsPage_Providers => Get(nameof(OptionsPage_Providers));
    public static string OptionsPage_WindowsKernelProviderWarning => Get(nameof(OptionsPage_WindowsKernelProviderWarning));
    public static string OptionsPage_WindowsKernelProvider => Get(nameof(OptionsPage_WindowsKernelProvider));
    public static string Settings_MonitoringShowTotalMemory => Get(nameof(Settings_MonitoringShowTotalMemory));
    public static string Settings_MonitoringStartMode_Description => Get(nameof(Settings_MonitoringStartMode_Description));
    public static string Settings_RefreshInterval_Description => Get(nameof(Settings_RefreshInterval_Description));
  }
}
