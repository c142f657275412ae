// Stand-in for the profilers' common snapshot management helpers: whether a recent snapshot's index
// file is still on disk.
using JetBrains.Common.Util.Snapshot.Recent;
using JetBrains.Util;

namespace JetBrains.Common.SnapshotManagement
{
  public static class RecentSnapshotEx
  {
    public static bool IndexFileExists(this IRecentSnapshot snapshot) => snapshot.IndexFilePath.Value is { } path && path.ExistsFile;
  }
}
