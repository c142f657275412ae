/*
 * Declares the analysis settings as one settings key. It holds plain boolean entries with their
 * defaults, two entries indexed by issue type, and expression fields that name each entry in typed
 * form for code that reads or binds them.
 */
using System;
using System.Linq.Expressions;
using DPA.Core.Model;
using JetBrains.Application.Settings;

namespace DPA.Core.Settings
{
  /// <summary>
  /// The analysis' settings: whether it runs under the debugger, which notifications are still to be
  /// shown, and the thresholds and switches of its inspections by issue type.
  /// </summary>
  [SettingsKey(typeof(System.Reflection.Missing), "Dynamic program analysis")]
  public class DpaSettings
  {
    /// <summary>
    /// Defaults: the analysis is on, but off while debugging until IsEnabledInDebug is turned on.
    /// </summary>
    [SettingsEntry(true, "Whether the analysis runs")]
    public bool IsEnabled;

    [SettingsEntry(false, "Whether the analysis runs while debugging")]
    public bool IsEnabledInDebug;

    /// <summary>
    /// The three notification flags default to true, meaning each notification is still to be
    /// shown.
    /// </summary>
    [SettingsEntry(true, "Whether the notification of the issues found is still to be shown")]
    public bool IsIssuesNotificationEnabled;

    [SettingsEntry(true, "Whether the notification that the event tracing host does not run is still to be shown")]
    public bool IsNoEtwHostNotificationEnabled;

    [SettingsEntry(true, "Whether the notification that event tracing lacks resources is still to be shown")]
    public bool IsInsufficientResourceEtwNotificationEnabled;

    [SettingsEntry(true, "Whether the SQL inspections turn off where the database driver cannot be monitored")]
    public bool IsSqlAutoDisable;

    [SettingsEntry(true, "Whether the collector limits the size of its snapshots")]
    public bool CollectorLimitSnapshotSize;

    [SettingsEntry(true, "Whether the editor highlights the issues")]
    public bool IsHighlightingsEnabled;

    /// <summary>
    /// No default value is given, so an issue type with no stored entry simply has no threshold.
    /// </summary>
    [SettingsIndexedEntry("The threshold of each issue type")]
    public IIndexedEntry<IssueType, long> Thresholds;

    /// <summary>
    /// Keyed by the same IssueType values as Thresholds.
    /// </summary>
    [SettingsIndexedEntry("Whether each issue type's inspection is on")]
    public IIndexedEntry<IssueType, bool> EnableInspections;

    /// <summary>
    /// Each expression names its field directly, so the compiler catches a field rename instead of
    /// a string key silently breaking. A new entry above needs a matching expression here if code
    /// reads it this way.
    /// </summary>
    public static readonly Expression<Func<DpaSettings, bool>> IsEnabledExpr = key => key.IsEnabled;
    public static readonly Expression<Func<DpaSettings, bool>> IsEnabledInDebugExpr = key => key.IsEnabledInDebug;
    public static readonly Expression<Func<DpaSettings, bool>> IsIssuesNotificationEnabledExpr = key => key.IsIssuesNotificationEnabled;
    public static readonly Expression<Func<DpaSettings, bool>> IsNoEtwHostNotificationEnabledExpr = key => key.IsNoEtwHostNotificationEnabled;
    public static readonly Expression<Func<DpaSettings, bool>> IsInsufficientResourceEtwNotificationEnabledExpr = key => key.IsInsufficientResourceEtwNotificationEnabled;
    public static readonly Expression<Func<DpaSettings, bool>> IsSqlAutoDisableExpr = key => key.IsSqlAutoDisable;
    public static readonly Expression<Func<DpaSettings, bool>> CollectorLimitSnapshotSizeExpr = key => key.CollectorLimitSnapshotSize;
    public static readonly Expression<Func<DpaSettings, bool>> IsHighlightingsEnabledExpr = key => key.IsHighlightingsEnabled;
    public static readonly Expression<Func<DpaSettings, IIndexedEntry<IssueType, long>>> ThresholdsExpr = key => key.Thresholds;
    public static readonly Expression<Func<DpaSettings, IIndexedEntry<IssueType, bool>>> EnableInspectionsExpr = key => key.EnableInspections;
  }
}
