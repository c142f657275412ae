// Stand-in for the vendor platform's SortUtil: comparers that put paths in order (a folder before
// the paths below it).
using System;
using System.Collections.Generic;

namespace JetBrains.Util
{
  public static class SortUtil
  {
    public sealed class VirtualFileSystemPathComparer : IComparer<VirtualFileSystemPath>
    {
      public static readonly VirtualFileSystemPathComparer Instance = new VirtualFileSystemPathComparer();

      public int Compare(VirtualFileSystemPath x, VirtualFileSystemPath y) => string.CompareOrdinal(x?.FullPath, y?.FullPath);
    }
  }
}
