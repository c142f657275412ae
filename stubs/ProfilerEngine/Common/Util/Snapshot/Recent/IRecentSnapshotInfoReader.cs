// Stand-in for the profilers' common recent-snapshot API (IRecentSnapshotInfoReader): reads what the
// list of recent snapshots shows of a snapshot from its index file.
using JetBrains.Util;

namespace JetBrains.Common.Util.Snapshot.Recent
{
  public interface IRecentSnapshotInfoReader
  {
    RecentSnapshotInfo Read(FileSystemPath indexFilePath);
  }
}
