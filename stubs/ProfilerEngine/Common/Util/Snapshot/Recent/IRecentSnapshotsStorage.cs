// Stand-in for the profilers' common recent-snapshot API (IRecentSnapshotsStorage): the stored list
// of recent snapshots, and the signal of its changes.
using System;
using System.Collections.Generic;
using JetBrains.Collections.Viewable;
using JetBrains.Util;

namespace JetBrains.Common.Util.Snapshot.Recent
{
  public interface IRecentSnapshotsStorage
  {
    ISignal<RecentSnapshotStorageChange> Changed { get; }
    IEnumerable<ILiveRecentSnapshot> LoadStoredSnapshots();
    bool ContainsSnapshot(FileSystemPath snapshotPath);
    void AddSnapshot(FileSystemPath snapshotPath, IRecentSnapshotInfoReader reader, bool isTemporary, string name = null, DateTime? creationDate = null, DateTime? lastOpenedDate = null);
    bool TryRemoveSnapshot(IRecentSnapshot snapshot);
  }
}
