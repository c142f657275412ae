/*
 * Settings for reader mode stored under the housekeeping root. Three boolean switches, each off by
 * default, with display names taken from resources.
 */
#nullable enable
using JetBrains.Application.Settings;
using JetBrains.Rider.Backend.Resources;

namespace JetBrains.Rider.Backend.Features.ReaderMode;

[SettingsKey(typeof(WellKnownRootKeys.HousekeepingSettings), typeof(Strings), "ReaderModeSettingsKeyName")]
public class RiderReaderModeSettingsKey
{
  [SettingsEntry(false, typeof(Strings), "ReaderModeEnabledSettingsEntryName")]
  public bool ReaderModeEnabled;

  [SettingsEntry(false, typeof(Strings), "VisualFormatterEnabledSettingsEntryName")]
  public bool VisualFormatterEnabled;

  /// <summary>
  /// Read by the inline-doc code for the case where reader mode is off.
  /// </summary>
  [SettingsEntry(false, typeof(Strings), "CalculateInlineDocsSettingName")]
  public bool CalculateInlineDocsInNonReaderMode;
}
