/*
 * Declares the diagnostics group of dotCover settings, stored as "Diagnostics" under the dotCover
 * root key. Each readonly field is an entry whose attribute supplies its default and its stored
 * name, and each one has a static expression that selects it for settings reads and writes.
 */
using System;
using System.Linq.Expressions;
using JetBrains.Application.Settings;

namespace JetBrains.dotCover.Model.Settings
{
  [SettingsKey(typeof (DotCoverSettingsKey), "DiagnosticsSettingsKey", KeyNameOverride = "Diagnostics")]
  public class DiagnosticsSettingsKey
  {
    [SettingsEntry(true, "EnableWorkspaceHostLogging", EntryNameOverride = "EnableWorkspaceHostLogging")]
    public readonly bool EnableWorkspaceHostLogging;

    public static readonly Expression<Func<DiagnosticsSettingsKey, bool>> EnableWorkspaceHostLoggingExpression = settings => settings.EnableWorkspaceHostLogging;

    /// <summary>
    /// Defaults to false, while the logging entry above defaults to true.
    /// </summary>
    [SettingsEntry(false, "EnableWorkspaceHostDebug", EntryNameOverride = "EnableWorkspaceHostDebug")]
    public readonly bool EnableWorkspaceHostDebug;

    public static readonly Expression<Func<DiagnosticsSettingsKey, bool>> EnableWorkspaceHostDebugExpression = settings => settings.EnableWorkspaceHostDebug;

    /// <summary>
    /// Empty by default and kept as free text rather than as a typed value.
    /// </summary>
    [SettingsEntry("", "CoreLogPreferencesString", EntryNameOverride = "CoreLogPreferencesString")]
    public readonly string CoreLogPreferencesString;

    public static readonly Expression<Func<DiagnosticsSettingsKey, string>> CoreLogPreferencesStringExpression = settings => settings.CoreLogPreferencesString;

    /// <summary>
    /// Off by default.
    /// </summary>
    [SettingsEntry(false, "KeepIntermediateResults", EntryNameOverride = "KeepIntermediateResults")]
    public readonly bool KeepIntermediateResults;

    public static readonly Expression<Func<DiagnosticsSettingsKey, bool>> KeepIntermediateResultsExpression = settings => settings.KeepIntermediateResults;
  }
}
