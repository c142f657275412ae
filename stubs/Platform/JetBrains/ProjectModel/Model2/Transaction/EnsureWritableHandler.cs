// Stand-in for the vendor platform's EnsureWritableHandler: before files of the solution change, the
// platform asks it to make them writable; the locations made writable are remembered and not asked
// for again.
using System.Collections.Generic;
using JetBrains.Application.Threading;
using JetBrains.Util;

namespace JetBrains.ProjectModel.Model2.Transaction
{
  public class EnsureWritableHandler
  {
    protected EnsureWritableHandler(ISolution solution, IShellLocks locks)
    {
      Solution = solution;
      Locks = locks;
    }

    protected ISolution Solution { get; }
    protected IShellLocks Locks { get; }
    protected HashSet<VirtualFileSystemPath> IgnoredLocations { get; } = new HashSet<VirtualFileSystemPath>();

    protected virtual void OnMakingWritable(MakingWritableEventArgs args)
    {
    }

    protected virtual QueryIsWritableResult QueryIsWritable(IProjectFile projectFile) => QueryIsWritableResult.WRITABLE;

    protected virtual bool IsProjectFileIgnored(IProjectFile projectFile) => IgnoredLocations.Contains(projectFile.Location);
  }
}
