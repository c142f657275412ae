using System;
using System.Linq;
using JetBrains.Application.Settings;
using JetBrains.Common.Util.Snapshot.Recent;
using JetBrains.Profiler.ProfilingSessions.RecentSnapshots;
using JetBrains.Util;

namespace JetBrains.Profiler.ProfilingSessions.ShellComponents.RecentSnapshots.Storage
{
  public partial class LiveSettingsRecentSnapshotsStorage
  {
    /// <summary>
    /// Tells the recent snapshots that a change of the live file added, changed (in whether they are
    /// listed or their state) or removed, by their ids. The snapshots are read on the main thread.
    /// </summary>
    private void OnSnapshotsFileChanged(SettingsStoreChangeArgs args)
    {
      if (!myLifetime.IsAlive)
        return;
      var changes = args.ExtractIndexKeysChanges<RecentSnapshotSettingsKey>(mySnapshotsLiveFile);
      if (changes.IsEmpty())
        return;

      myThreading.Dispatcher.BeginInvoke("LiveSettingsRecentSnapshotsStorage.OnSnapshotsFileChanged", new Action(() =>
      {
        if (!myLifetime.IsAlive)
          return;
        var changed = changes.Changed.Where(HasInterestedChange).Select(a => a.TryGetIndexValue()).OfType<string>().Select(TryLoadLiveSnapshotById).WhereNotNull().ToList();
        var added = changes.Added.Select(a => a.TryGetIndexValue()).OfType<string>().Select(TryLoadLiveSnapshotById).WhereNotNull().ToList();
        var removed = changes.Removed.Select(a => a.TryGetIndexValue()).OfType<string>().ToList();
        myChangedSignal?.Fire(new RecentSnapshotStorageChange(changed, added, removed));
      }));
    }

    private ILiveRecentSnapshot TryLoadLiveSnapshotById(string snapshotId) =>
      myLogger.Catch(() => TryLoadLiveSnapshotById(myLifetime, snapshotId, out var snapshot) ? snapshot : null);
  }
}
