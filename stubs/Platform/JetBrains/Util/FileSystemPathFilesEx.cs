// Stand-in for the vendor platform's helpers of a file system path: its length, the folders above
// it, its modification time and its copy.
using System.Collections.Generic;

namespace JetBrains.Util
{
  public static class FileSystemPathFilesEx
  {
    public static long GetFileLength(this FileSystemPath path) => path.ExistsFile ? new System.IO.FileInfo(path.FullPath).Length : 0;

    /// <summary>Copies the file over the destination, or the folder with (if asked) its content.</summary>
    public static void Copy(this FileSystemPath path, FileSystemPath destination, bool recursively)
    {
      if (path.ExistsFile) path.CopyFile(destination, true);
      else if (recursively) path.CopyDirectory(destination, true, _ => true);
      else System.IO.Directory.CreateDirectory(destination.FullPath);
    }

    extension(FileSystemPath path)
    {
      public System.DateTime FileModificationTimeUtc => System.IO.File.GetLastWriteTimeUtc(path.FullPath);
    }

    /// <summary>The folders above the path, the nearest first.</summary>
    public static IEnumerable<FileSystemPath> GetParentDirectories(this FileSystemPath path)
    {
      for (var parent = path.Parent; parent != null && !parent.IsEmpty; parent = parent.Parent)
        yield return parent;
    }
  }
}
