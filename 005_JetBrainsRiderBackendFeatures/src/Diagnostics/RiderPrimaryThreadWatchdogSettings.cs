/*
 * Declares the watchdog settings under the environment settings root, together with their
 * defaults: dump collection is on, sampling and the UI smoothness toolkit are off.
 */
using JetBrains.Application.Environment;
using JetBrains.Application.Settings;
using JetBrains.Rider.Backend.Resources;

namespace JetBrains.Rider.Backend.Features.Diagnostics;

[SettingsKey(typeof(WellKnownRootKeys.EnvironmentSettings), typeof(Strings), "RiderPrimaryThreadWatchdogSettingsInternalSettingDescription")]
public class RiderPrimaryThreadWatchdogSettings
{
  [SettingsEntry(true, typeof(Strings), "IsAutomaticThreadDumpCollectionAllowedSettingDescription")]
  public bool IsAutomaticThreadDumpCollectionAllowed;

  /// <summary>
  /// Milliseconds, read through GetMillisecondsTimeoutProperty; the 10 * 1000 default means 10 s.
  /// The two sampling entries below are in seconds.
  /// </summary>
  [SettingsEntry(10 * 1000, typeof(Strings), "CollectDumpTimeoutSettingDescription")]
  public int CollectDumpDelay;

  [SettingsEntry(60, typeof(Strings), "CollectSamplingTimeoutSettingDescription")]
  public int CollectSamplingDelay;

  [SettingsEntry(60, typeof(Strings), "SamplingDurationSettingDescription")]
  public int SamplingDuration;

  /// <summary>
  /// Off by default, so the self-profiler's IsEnabled stays false until this is switched on.
  /// </summary>
  [SettingsEntry(false, typeof(Strings), "IsAutomaticThreadSamplingCollectionAllowedSettingDescription")]
  public bool IsAutomaticThreadSamplingCollectionAllowed;

  [SettingsEntry(false, typeof(Strings), "IsUiSmoothnessToolkitEnabledSettingDescription")]
  public bool IsUiSmoothnessToolkitEnabled;
}
