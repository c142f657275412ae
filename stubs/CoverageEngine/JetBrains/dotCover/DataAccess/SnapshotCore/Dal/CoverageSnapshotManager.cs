// Stand-in for the coverage core's snapshot manager. A snapshot of the stand-in engine is its
// index file alone.
using System;
using JetBrains.dotCover.DataAccess.SnapshotCore.Dal.Interface;
using JetBrains.Profiler.Snapshot.Interface.Storage;
using JetBrains.Util;

namespace JetBrains.dotCover.DataAccess.SnapshotCore.Dal
{
  public class CoverageSnapshotManager : ICoverageSnapshotManager
  {
    private readonly ILogger myLogger;

    public CoverageSnapshotManager(ILogger logger) { myLogger = logger; }

    public bool TryDelete(FileSystemStorageDescriptor storage)
    {
      try
      {
        storage.IndexFile.DeleteFile();
        return true;
      }
      catch (Exception e)
      {
        myLogger.Warn(e, $"Failed to delete the snapshot {storage.IndexFile}");
        return false;
      }
    }
  }
}
