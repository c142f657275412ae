// Stand-in for the vendor platform's IProjectPathMapping: a project's mapping of web paths to the
// real paths that they stand for, and the web paths it ignores.
using System.Collections.Generic;
using JetBrains.Util;

namespace JetBrains.MelbeTra.Psi.Paths
{
  public interface IProjectPathMapping
  {
    IEnumerable<VirtualFileSystemPath> GetAllRelativePaths();
    PathState GetPathState(VirtualFileSystemPath path);
    IEnumerable<VirtualFileSystemPath> GetRealPaths(VirtualFileSystemPath path);
    void RemoveAllPaths();
    void SetPathMapping(VirtualFileSystemPath path, VirtualFileSystemPath realPath);
    void IgnorePath(VirtualFileSystemPath path);
  }
}
