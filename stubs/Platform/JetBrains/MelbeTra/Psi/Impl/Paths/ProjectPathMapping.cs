// Stand-in for the vendor platform's ProjectPathMapping: a project's web paths, each mapped to a
// real path or ignored, kept for as long as the solution is open.
using System.Collections.Generic;
using System.Linq;
using JetBrains.MelbeTra.Psi.Paths;
using JetBrains.Util;

namespace JetBrains.MelbeTra.Psi.Impl.Paths
{
  public class ProjectPathMapping : IProjectPathMapping
  {
    private readonly Dictionary<VirtualFileSystemPath, VirtualFileSystemPath> myPaths = new Dictionary<VirtualFileSystemPath, VirtualFileSystemPath>();

    public IEnumerable<VirtualFileSystemPath> GetAllRelativePaths() => myPaths.Keys.ToList();

    public PathState GetPathState(VirtualFileSystemPath path) =>
      myPaths.TryGetValue(path, out var realPath) && realPath != null ? PathState.UserMapped : PathState.None;

    public IEnumerable<VirtualFileSystemPath> GetRealPaths(VirtualFileSystemPath path) =>
      myPaths.TryGetValue(path, out var realPath) && realPath != null ? new[] { realPath } : Enumerable.Empty<VirtualFileSystemPath>();

    public void RemoveAllPaths() => myPaths.Clear();

    public void SetPathMapping(VirtualFileSystemPath path, VirtualFileSystemPath realPath) => myPaths[path] = realPath;

    public void IgnorePath(VirtualFileSystemPath path) => myPaths[path] = null;
  }
}
