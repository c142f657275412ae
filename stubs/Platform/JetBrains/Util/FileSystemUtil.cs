// Stand-in for the vendor platform's FileSystemUtil: file system helpers.
using System.IO;

namespace JetBrains.Util
{
  public static class FileSystemUtil
  {
    public static string GetCurrentDirectory() => Directory.GetCurrentDirectory();

    /// <summary>The path with its symbolic links resolved (the final target of each link).</summary>
    public static FileSystemPath GetFinalPathName(FileSystemPath path, bool throwOnError)
    {
      FileSystemInfo info = Directory.Exists(path.FullPath) ? new DirectoryInfo(path.FullPath) : new FileInfo(path.FullPath);
      var target = info.ResolveLinkTarget(true);
      return target == null ? path : FileSystemPath.Parse(target.FullName);
    }

    /// <summary>The path with its symbolic links resolved, in the same context.</summary>
    public static VirtualFileSystemPath GetFinalPathName(VirtualFileSystemPath path, bool throwOnError) =>
      VirtualFileSystemPath.Parse(GetFinalPathName(path.ToNativeFileSystemPath(), throwOnError).FullPath, path.InteractionContext);
  }
}
