// Stand-in for the vendor platform's helpers of a file system path: its length and the folders
// above it.
using System.Collections.Generic;

namespace JetBrains.Util
{
  public static class FileSystemPathFilesEx
  {
    public static long GetFileLength(this FileSystemPath path) => path.ExistsFile ? new System.IO.FileInfo(path.FullPath).Length : 0;

    /// <summary>The folders above the path, the nearest first.</summary>
    public static IEnumerable<FileSystemPath> GetParentDirectories(this FileSystemPath path)
    {
      for (var parent = path.Parent; parent != null && !parent.IsEmpty; parent = parent.Parent)
        yield return parent;
    }
  }
}
