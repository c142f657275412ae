// Stand-in for the vendor platform's FileSystemTrackerRequestCookie: a path that a listener of the
// file system tracker watches (a file, or a folder with or without its subfolders).
using JetBrains.Util;

namespace JetBrains.Application.FileSystemTracker
{
  public sealed class FileSystemTrackerRequestCookie
  {
    public FileSystemTrackerRequestCookie(VirtualFileSystemPath path, bool isDirectory, bool isRecursive)
    {
      Path = path;
      IsDirectory = isDirectory;
      IsRecursive = isRecursive;
    }

    public VirtualFileSystemPath Path { get; }
    public bool IsDirectory { get; }
    public bool IsRecursive { get; }

    public override string ToString() => Path + (IsDirectory ? IsRecursive ? " (folder and subfolders)" : " (folder)" : "");
  }
}
