// Stand-in for the vendor platform's EnsureWritableHandler: before files of the solution change, the
// platform asks it to make them writable; the locations made writable are remembered and not asked
// for again.
using System.Collections.Generic;
using JetBrains.Application.Threading;
using JetBrains.Util;

namespace JetBrains.ProjectModel.Model2.Transaction
{
  public class EnsureWritableHandler : IEnsureWritableHandler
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

    /// <summary>The location is not asked to be made writable while the lifetime lasts (a file about to be made there).</summary>
    public void SkipEnsureWritable(JetBrains.Lifetimes.Lifetime lifetime, VirtualFileSystemPath location)
    {
      if (IgnoredLocations.Add(location)) lifetime.OnTermination(() => IgnoredLocations.Remove(location));
    }

    public EnsureWritableCollection CreateCollection() => new EnsureWritableCollection(this);

    /// <summary>Asks for the files and paths to be made writable; the answer of the handler.</summary>
    internal EnsureWritableResult MakeWritable(IReadOnlyList<IProjectFile> files, IReadOnlyList<VirtualFileSystemPath> paths)
    {
      var args = new MakingWritableEventArgs(files, paths);
      OnMakingWritable(args);
      return args.Result;
    }

    protected virtual bool IsProjectFileIgnored(IProjectFile projectFile) => IgnoredLocations.Contains(projectFile.Location);
  }
}
