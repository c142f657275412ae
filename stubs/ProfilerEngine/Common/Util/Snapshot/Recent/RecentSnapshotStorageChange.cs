// Stand-in for the profilers' common recent-snapshot API (RecentSnapshotStorageChange): the recent
// snapshots that one change of their storage changed, added and removed (by id).
using System.Collections.Generic;
using System.Linq;

namespace JetBrains.Common.Util.Snapshot.Recent
{
  public sealed class RecentSnapshotStorageChange
  {
    public RecentSnapshotStorageChange(IEnumerable<IRecentSnapshot> changed, IEnumerable<IRecentSnapshot> added, IEnumerable<string> removed)
    {
      Changed = changed.ToList();
      Added = added.ToList();
      Removed = removed.ToList();
    }

    public IReadOnlyList<IRecentSnapshot> Changed { get; }
    public IReadOnlyList<IRecentSnapshot> Added { get; }
    public IReadOnlyList<string> Removed { get; }
  }
}
