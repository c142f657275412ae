using System;
using JetBrains.Application.Settings;
using JetBrains.Util;

namespace JetBrains.Profiler.ProfilingSessions.RecentSnapshots
{
  /// <summary>
  /// One recent snapshot in the recent snapshots' live settings file, indexed by the snapshot's id
  /// (or, for entries written before ids, by its index file's full path).
  /// </summary>
  [SettingsIndexedKey(typeof(System.Reflection.Missing), "Recent snapshot", typeof(string))]
  public class RecentSnapshotSettingsKey
  {
    [SettingsEntry("", "Id")] public string Id;
    [SettingsEntry("", "Name")] public string Name;
    [SettingsEntry(false, "Is favorite")] public bool IsFavorite;
    [SettingsEntry(null, "Last access date (UTC)")] public DateTime LastAccessDateUtc;
    [SettingsEntry(null, "Start time (UTC)")] public DateTime StartTimeUtc;
    [SettingsEntry(null, "End time (UTC)")] public DateTime EndTimeUtc;
    [SettingsEntry(RecentSnapshotState.None, "State")] public RecentSnapshotState State;
    [SettingsEntry(true, "Show in list")] public bool ShowInList;
    [SettingsEntry(false, "Should be removed")] public bool ShouldBeRemoved;
    [SettingsEntry(null, "Index file path")] public FileSystemPath IndexFilePath;
    [SettingsEntry("", "Process name")] public string ProcessName;
    [SettingsEntry("", "Command line")] public string CommandLine;
    [SettingsEntry("", "Configuration XML")] public string ConfigurationXml;
    /// <summary>Comma-separated modules of older entries; newer ones keep them as child keys.</summary>
    [SettingsEntry("", "Modules")] public string Modules;
  }
}
