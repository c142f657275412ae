// Stand-in for the vendor platform's SnapshotAccessUtils: whether a snapshot's file can be opened
// for reading (or writing).
using System.IO;
using JetBrains.Util;

namespace JetBrains.Common.Util.Snapshot
{
  public static class SnapshotAccessUtils
  {
    public static bool CheckAccess(FileSystemPath path, bool write)
    {
      try
      {
        using (File.Open(path.FullPath, FileMode.Open, write ? FileAccess.ReadWrite : FileAccess.Read, FileShare.ReadWrite)) return true;
      }
      catch (IOException) { return false; }
      catch (System.UnauthorizedAccessException) { return false; }
    }
  }
}
