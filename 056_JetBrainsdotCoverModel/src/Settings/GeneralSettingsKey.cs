/*
 * Declares the general dotCover settings, stored as "General" under the dotCover root key. Each
 * readonly field is one entry whose attribute gives its default and its stored name. Most entries
 * are paired with a static expression that selects the field for typed reads and writes, but
 * AskUserForSnapshotSave has no such expression.
 */
using System;
using System.Linq.Expressions;
using JetBrains.Application.Settings;

namespace JetBrains.dotCover.Model.Settings
{
  [SettingsKey(typeof(DotCoverSettingsKey), "GeneralSettingsKey", KeyNameOverride = "General")]
  public class GeneralSettingsKey
  {
    [SettingsEntry(true, "ShowStatusBarIndicator", EntryNameOverride = "ShowStatusBarIndicator")]
    public readonly bool ShowStatusBarIndicator;

    public static readonly Expression<Func<GeneralSettingsKey, bool>> ShowStatusBarIndicatorExpression = settings => settings.ShowStatusBarIndicator;

    [SettingsEntry(true, "UseNGenImages", EntryNameOverride = "UseNGenImages")]
    public readonly bool UseNGenImages;

    public static readonly Expression<Func<GeneralSettingsKey, bool>> UseNGenImagesExpression = settings => settings.UseNGenImages;

    /// <summary>
    /// Empty by default and stored as text rather than as a typed mode.
    /// </summary>
    [SettingsEntry("", "ToolWindowActivationModeString", EntryNameOverride = "ToolWindowActivationModeString")]
    public readonly string ToolWindowActivationModeString;

    public static readonly Expression<Func<GeneralSettingsKey, string>> ToolWindowActivationModeStringExpression = settings => settings.ToolWindowActivationModeString;

    [SettingsEntry(true, "EnableSnapshotFilesMapping", EntryNameOverride = "EnableSnapshotFilesMapping")]
    public readonly bool EnableSnapshotFilesMapping;

    public static readonly Expression<Func<GeneralSettingsKey, bool>> EnableSnapshotFilesMappingExpression = settings => settings.EnableSnapshotFilesMapping;

    /// <summary>
    /// Defaults to true and has no paired selector expression.
    /// </summary>
    [SettingsEntry(true, "AskUserForSnapshotSave", EntryNameOverride = "AskUserForSnapshotSave")]
    public readonly bool AskUserForSnapshotSave;

    /// <summary>
    /// The only integer entry here; it reads as 0 until a value is written.
    /// </summary>
    [SettingsEntry(0, "SettingsVersion", EntryNameOverride = "SettingsVersion")]
    public readonly int SettingsVersion;

    public static readonly Expression<Func<GeneralSettingsKey, int>> SettingsVersionExpression = settings => settings.SettingsVersion;
  }
}
