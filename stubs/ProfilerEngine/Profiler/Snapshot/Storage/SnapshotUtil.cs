// Stand-in for the profiling engine's SnapshotUtil of its snapshot storage: moves, copies and
// deletes a snapshot. The engine's snapshot format is not here; a snapshot is its index file.
using JetBrains.Application.Progress;
using JetBrains.Util;

namespace JetBrains.Profiler.Snapshot.Storage
{
  public static class SnapshotUtil
  {
    public static void Move(IProgressIndicator progress, FileSystemPath from, FileSystemPath to) =>
      System.IO.File.Move(from.FullPath, to.FullPath, true);

    public static void Copy(IProgressIndicator progress, FileSystemPath from, FileSystemPath to) =>
      System.IO.File.Copy(from.FullPath, to.FullPath, true);

    /// <summary>Deletes the snapshot; a missing one is an error unless <paramref name="ignoreMissing"/>.</summary>
    public static void Delete(IProgressIndicator progress, FileSystemPath snapshot, bool ignoreMissing, bool deleteEmptyFolder)
    {
      if (!System.IO.File.Exists(snapshot.FullPath) && ignoreMissing) return;
      if (!System.IO.File.Exists(snapshot.FullPath)) throw new System.IO.FileNotFoundException("No snapshot", snapshot.FullPath);
      System.IO.File.Delete(snapshot.FullPath);
      var folder = snapshot.Directory.FullPath;
      if (deleteEmptyFolder && System.IO.Directory.Exists(folder) && System.IO.Directory.GetFileSystemEntries(folder).Length == 0)
        System.IO.Directory.Delete(folder);
    }
  }
}
