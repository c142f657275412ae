// Stand-in for the vendor platform's PathSearchFlags: what FileSystemPath.GetDirectoryEntries
// lists.
using System;

namespace JetBrains.Util
{
  [Flags]
  public enum PathSearchFlags
  {
    None = 0,
    RecurseIntoSubdirectories = 1,
    ExcludeFiles = 2,
    ExcludeDirectories = 4,
    IncludeFiles = 8,
    IncludeDirectories = 16,
    SkipProbablyInvalidPaths = 32
  }
}
