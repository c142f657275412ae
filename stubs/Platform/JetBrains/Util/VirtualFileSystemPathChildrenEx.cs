// Stand-in for the vendor platform's listing of a folder's entries (files and folders, of the whole
// tree below it where asked), by their paths relative to the folder.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace JetBrains.Util
{
  public static class VirtualFileSystemPathChildrenEx
  {
    public static IList<VirtualDirectoryEntryData> GetChildren(this VirtualFileSystemPath path, string mask, PathSearchFlags flags)
    {
      if (!Directory.Exists(path.FullPath)) return new List<VirtualDirectoryEntryData>();
      var option = (flags & PathSearchFlags.RecurseIntoSubdirectories) != 0 ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;
      return new DirectoryInfo(path.FullPath).EnumerateFileSystemInfos(mask ?? "*", option)
        .Where(info => (flags & (info is DirectoryInfo ? PathSearchFlags.ExcludeDirectories : PathSearchFlags.ExcludeFiles)) == 0)
        .Select(info => new VirtualDirectoryEntryData(path, RelativePath.Parse(Path.GetRelativePath(path.FullPath, info.FullName)), info.LastWriteTimeUtc,
          info.CreationTimeUtc, info.LastAccessTimeUtc, info is FileInfo file ? (ulong)file.Length : 0, info.Attributes)).ToList();
    }
  }
}
