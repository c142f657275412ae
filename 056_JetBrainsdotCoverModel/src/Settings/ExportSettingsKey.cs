/*
 * Declares the "Export" settings group under the dotCover root, with one text entry,
 * InitialDirectory, which defaults to the empty string, plus a static expression that selects it.
 */
using System;
using System.Linq.Expressions;
using JetBrains.Application.Settings;

namespace JetBrains.dotCover.Model.Settings
{
  [SettingsKey(typeof(DotCoverSettingsKey), "ExportSettingsKey", KeyNameOverride = "Export")]
  public class ExportSettingsKey
  {
    [SettingsEntry("", "InitialDirectory", EntryNameOverride = "InitialDirectory")]
    public readonly string InitialDirectory;

    public static readonly Expression<Func<ExportSettingsKey, string>> InitialDirectoryExpression = settings => settings.InitialDirectory;
  }
}
