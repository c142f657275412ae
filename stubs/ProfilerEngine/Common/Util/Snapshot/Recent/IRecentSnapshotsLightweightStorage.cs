// Stand-in for the profilers' common recent-snapshot API (IRecentSnapshotsLightweightStorage): adds a
// snapshot to the list of recent snapshots, or marks an already listed one as opened again.
using System;
using JetBrains.Util;

namespace JetBrains.Common.Util.Snapshot.Recent
{
  public interface IRecentSnapshotsLightweightStorage
  {
    void AddOrUpdateSnapshot(FileSystemPath snapshotPath, IRecentSnapshotInfoReader reader, bool isTemporary, string name, DateTime? creationDate, DateTime? lastOpenedDate);
  }
}
