/*
 * Declares the editor group of dotCover settings, stored as "Editor" under the dotCover root key.
 * Each readonly field is one entry whose attribute gives its default and its stored name. Each
 * entry is paired with a static expression that selects it for typed reads and writes through the
 * settings store.
 */
using System;
using System.Linq.Expressions;
using JetBrains.Application.Settings;

namespace JetBrains.dotCover.Model.Settings
{
  [SettingsKey(typeof(DotCoverSettingsKey), "EditorSettingsKey", KeyNameOverride = "Editor")]
  public class EditorSettingsKey
  {
    [SettingsEntry(true, "ShowDocumentCoverageIndicator", EntryNameOverride = "ShowDocumentCoverageIndicator")]
    public readonly bool ShowDocumentCoverageIndicator;

    public static readonly Expression<Func<EditorSettingsKey, bool>> ShowDocumentCoverageIndicatorExpression = settings => settings.ShowDocumentCoverageIndicator;

    [SettingsEntry(true, "HighlightingEnabled", EntryNameOverride = "HighlightingEnabled")]
    public readonly bool HighlightingEnabled;

    public static readonly Expression<Func<EditorSettingsKey, bool>> HighlightingEnabledExpression = settings => settings.HighlightingEnabled;

    /// <summary>
    /// Unlike the other string entries, this one defaults to null rather than to the empty string,
    /// so readers must handle a null location until one is set.
    /// </summary>
    [SettingsEntry(null, "HighlightingSourceSnapshotLocation", EntryNameOverride = "HighlightingSourceSnapshotLocation")]
    public readonly string HighlightingSourceSnapshotLocation;

    public static readonly Expression<Func<EditorSettingsKey, string>> HighlightingSourceSnapshotLocationExpression = settings => settings.HighlightingSourceSnapshotLocation;

    /// <summary>
    /// Empty by default; the mode is kept as text, not as a typed value.
    /// </summary>
    [SettingsEntry("", "HighlightingModeString", EntryNameOverride = "HighlightingModeString")]
    public readonly string HighlightingModeString;

    public static readonly Expression<Func<EditorSettingsKey, string>> HighlightingModeStringExpression = settings => settings.HighlightingModeString;

    [SettingsEntry(true, "ConsiderUnitTestResultsInHighlightingColors", EntryNameOverride = "ConsiderUnitTestResultsInHighlightingColors")]
    public readonly bool ConsiderUnitTestResultsInHighlightingColors;

    public static readonly Expression<Func<EditorSettingsKey, bool>> ConsiderUnitTestResultsInHighlightingColorsExpression = settings => settings.ConsiderUnitTestResultsInHighlightingColors;

    /// <summary>
    /// Off by default, while the other three editor booleans default to true.
    /// </summary>
    [SettingsEntry(false, "UseShapedMarkers", EntryNameOverride = "UseShapedMarkers")]
    public readonly bool UseShapedMarkers;

    public static readonly Expression<Func<EditorSettingsKey, bool>> UseShapedMarkersExpression = settings => settings.UseShapedMarkers;
  }
}
