/*
 * Declares a settings key holding one string entry, InitialDirectory, plus an expression that
 * selects that entry when reading or writing it through the settings API.
 */
namespace JetBrains.dotCover.Interactive.Core.SnapshotCore.Presenters
{
  using JetBrains.Application.Settings;
  using System;
  using System.Linq.Expressions;
  using System.Reflection;

  [SettingsKey(typeof(Missing), "SnapshotDialogManagerSettings", KeyNameOverride = "SnapshotDilogManagerSettings")]
  public class SnapshotDialogManagerSettings
  {
    [SettingsEntry("", "InitialDirectory", EntryNameOverride = "InitialDirectory")]
    public readonly string InitialDirectory;
    
    /// <summary>
    /// A lambda that selects the field, so callers can name the entry in a typed way instead of by
    /// string.
    /// </summary>
    public static readonly Expression<Func<SnapshotDialogManagerSettings, string>> InitialDirectoryExpr
      = key => key.InitialDirectory;
  }
}
