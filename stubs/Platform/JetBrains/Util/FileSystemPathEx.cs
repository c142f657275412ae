// Stand-in for the vendor platform's FileSystemPathEx: path helpers over FileSystemPath.
using System;

namespace JetBrains.Util
{
  public static class FileSystemPathEx
  {
    public static FileSystemPath Combine(Environment.SpecialFolder folder, RelativePath relativePath) =>
      FileSystemPath.Parse(Environment.GetFolderPath(folder)).Combine(relativePath.Path);

    public static FileSystemPath ToFileSystemPath(this Environment.SpecialFolder folder) => FileSystemPath.Parse(Environment.GetFolderPath(folder));
  }
}
