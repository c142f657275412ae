// Stand-in for the profiler's event of a snapshot written to disk, by its index file.
using JetBrains.Profiler.Identities;
using JetBrains.Util;

namespace JetBrains.Profiler.Profile
{
  public sealed class SnapshotDoneEventArgs
  {
    public SnapshotDoneEventArgs(FileSystemPath indexFile, SnapshotIdentity snapshotIdentity)
    {
      IndexFile = indexFile;
      SnapshotIdentity = snapshotIdentity;
    }

    public FileSystemPath IndexFile { get; }
    public SnapshotIdentity SnapshotIdentity { get; }
  }
}
