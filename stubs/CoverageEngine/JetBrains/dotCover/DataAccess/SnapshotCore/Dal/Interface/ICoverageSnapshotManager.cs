// Stand-in for the coverage core's snapshot manager: the snapshots kept on disk.
using JetBrains.Profiler.Snapshot.Interface.Storage;

namespace JetBrains.dotCover.DataAccess.SnapshotCore.Dal.Interface
{
  public interface ICoverageSnapshotManager
  {
    /// <summary>Deletes the snapshot's files; false when that failed.</summary>
    bool TryDelete(FileSystemStorageDescriptor storage);
  }
}
