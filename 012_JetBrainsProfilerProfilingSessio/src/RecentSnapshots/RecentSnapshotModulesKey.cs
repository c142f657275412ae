using JetBrains.Application.Settings;

namespace JetBrains.Profiler.ProfilingSessions.RecentSnapshots
{
  /// <summary>One module of a recent snapshot, a child of its <see cref="RecentSnapshotSettingsKey"/>.</summary>
  [SettingsIndexedKey(typeof(RecentSnapshotSettingsKey), "Recent snapshot module", typeof(GuidIndex))]
  public class RecentSnapshotModulesKey
  {
    [SettingsEntry("", "Module")] public string Module;
  }
}
