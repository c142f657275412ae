// Stand-in for the vendor platform's sort of file paths: by their path, case aside, a folder before
// the paths below it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace JetBrains.Util
{
  public static class FilePathSortEx
  {
    public static IEnumerable<VirtualFileSystemPath> SortFilePaths(this IEnumerable<VirtualFileSystemPath> paths) =>
      paths.OrderBy(path => path.FullPath.Replace('\\', '/'), StringComparer.OrdinalIgnoreCase).ToList();
  }
}
