using JetBrains.Application.Settings;

namespace JetBrains.Profiler.ProfilingSessions.RecentSnapshots
{
  /// <summary>The id of the recent snapshot whose index file has this full path.</summary>
  [SettingsIndexedKey(typeof(System.Reflection.Missing), "Recent snapshot by index file path", typeof(string))]
  public class RecentSnapshotIndexFilePathSettingsKey
  {
    [SettingsEntry("", "Recent snapshot id")] public string RecentSnapshotId;
  }
}
