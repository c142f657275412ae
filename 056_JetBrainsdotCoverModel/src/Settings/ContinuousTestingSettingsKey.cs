/*
 * Declares the continuous-testing group of dotCover settings as a child of DotCoverSettingsKey,
 * stored under the name "ContinuousTesting". Each readonly field is one stored entry whose
 * SettingsEntry attribute gives its default value and its stored name. The fields are never
 * assigned in code; values come from the settings store, and FilteringSettings shows this by
 * naming a key field in a lambda passed to GetValue and SetValue. Every entry here has a static
 * expression that selects its field, so callers can name the entry without writing their own
 * lambda.
 */
using System;
using System.Linq.Expressions;
using JetBrains.Application.Settings;

namespace JetBrains.dotCover.Model.Settings
{
  /// <summary>
  /// The stored key name comes from KeyNameOverride rather than from the class name, so changing
  /// the override changes where the values are looked up.
  /// </summary>
  [SettingsKey(typeof(DotCoverSettingsKey), "ContinuousTestingSettingsKey", KeyNameOverride = "ContinuousTesting")]
  public class ContinuousTestingSettingsKey
  {
    /// <summary>
    /// Defaults to true, while TriggerOnSave below defaults to false, so only one of the two
    /// trigger flags is set out of the box.
    /// </summary>
    [SettingsEntry(true, "TriggerOnBuild", EntryNameOverride = "TriggerOnBuild")]
    public readonly bool TriggerOnBuild;

    public static readonly Expression<Func<ContinuousTestingSettingsKey, bool>> TriggerOnBuildExpression = settings => settings.TriggerOnBuild;

    [SettingsEntry(false, "TriggerOnSave", EntryNameOverride = "TriggerOnSave")]
    public readonly bool TriggerOnSave;

    public static readonly Expression<Func<ContinuousTestingSettingsKey, bool>> TriggerOnSaveExpression = settings => settings.TriggerOnSave;

    /// <summary>
    /// Both mode strings default to the empty string and are stored as text rather than as a typed
    /// value.
    /// </summary>
    [SettingsEntry("", "BuildModeString", EntryNameOverride = "BuildModeString")]
    public readonly string BuildModeString;

    public static readonly Expression<Func<ContinuousTestingSettingsKey, string>> BuildModeStringExpression = settings => settings.BuildModeString;

    [SettingsEntry("", "RunModeString", EntryNameOverride = "RunModeString")]
    public readonly string RunModeString;

    public static readonly Expression<Func<ContinuousTestingSettingsKey, string>> RunModeStringExpression = settings => settings.RunModeString;

    [SettingsEntry(true, "CoverTestsWithoutCoverageInfo", EntryNameOverride = "CoverTestsWithoutCoverageInfo")]
    public readonly bool CoverTestsWithoutCoverageInfo;

    public static readonly Expression<Func<ContinuousTestingSettingsKey, bool>> CoverTestsWithoutCoverageInfoExpression = settings => settings.CoverTestsWithoutCoverageInfo;

    /// <summary>
    /// Its selector expression is declared at the end of the class, not next to the field.
    /// </summary>
    [SettingsEntry(false, "HighlightContinuousTestingSessionAutomatically", EntryNameOverride = "HighlightContinuousTestingSessionAutomatically")]
    public readonly bool HighlightContinuousTestingSessionAutomatically;

    [SettingsEntry(false, "ShadowCopyAllFiles", EntryNameOverride = "ShadowCopyAllFiles")]
    public readonly bool ShadowCopyAllFiles;

    public static readonly Expression<Func<ContinuousTestingSettingsKey, bool>> ShadowCopyAllFilesExpression = settings => settings.ShadowCopyAllFiles;

    /// <summary>
    /// The default is a single string of five file patterns joined by " | ", stored as plain text;
    /// keep that separator format if you edit the default.
    /// </summary>
    [SettingsEntry("*.exe | *.dll | *.pdb | *.config | *.json", "ShadowCopyCustomFileMask", EntryNameOverride = "ShadowCopyCustomFileMask")]
    public readonly string ShadowCopyCustomFileMask;

    public static readonly Expression<Func<ContinuousTestingSettingsKey, string>> ShadowCopyCustomFileMaskExpression = settings => settings.ShadowCopyCustomFileMask;

    [SettingsEntry(true, "UsePsiBasedChangesDetection", EntryNameOverride = "UsePsiBasedChangesDetection")]
    public readonly bool UsePsiBasedChangesDetection;

    public static readonly Expression<Func<ContinuousTestingSettingsKey, bool>> UsePsiBasedChangesDetectionExpression = settings => settings.UsePsiBasedChangesDetection;

    /// <summary>
    /// Selector for the HighlightContinuousTestingSessionAutomatically entry declared further up.
    /// </summary>
    public static readonly Expression<Func<ContinuousTestingSettingsKey, bool>> HighlightContinuousTestingSessionAutomaticallyExpression = settings => settings.HighlightContinuousTestingSessionAutomatically;
  }
}
