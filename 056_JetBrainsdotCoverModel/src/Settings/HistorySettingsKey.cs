using System;
using System.Linq.Expressions;
using JetBrains.Application.Settings;

namespace JetBrains.dotCover.Model.Settings
{
  /// <summary>
  /// Stored under the dotCover root key as "History": the recent profiling configurations, as
  /// RecentConfigurationsSerializer writes them.
  /// </summary>
  [SettingsKey(typeof(DotCoverSettingsKey), "HistorySettingsKey", KeyNameOverride = "History")]
  public class HistorySettingsKey
  {
    [SettingsEntry("", "RecentConfigurationsString", EntryNameOverride = "RecentConfigurationsString")]
    public readonly string RecentConfigurationsString;

    public static readonly Expression<Func<HistorySettingsKey, string>> RecentConfigurationsStringExpression = key => key.RecentConfigurationsString;
  }
}
