// Stand-in for the vendor platform's collection of files to make writable: its cookie holds the
// handler's answer for all of them.
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.Util;

namespace JetBrains.ProjectModel.Model2.Transaction
{
  public sealed class EnsureWritableCollection
  {
    private readonly EnsureWritableHandler myHandler;
    private readonly List<VirtualFileSystemPath> myPaths = new List<VirtualFileSystemPath>();

    public EnsureWritableCollection(EnsureWritableHandler handler) { myHandler = handler; }

    public void AddPath(VirtualFileSystemPath path) => myPaths.Add(path);
    public void AddPaths(params VirtualFileSystemPath[] paths) => myPaths.AddRange(paths);
    public void AddPaths(IEnumerable<VirtualFileSystemPath> paths) => myPaths.AddRange(paths);
    public void AddProject(IProject project) => myPaths.Add(project.ProjectFileLocation);
    public void AddSolution(ISolution solution)
    {
      if (solution.GetSolutionMark() is { } mark && mark.Location.ExistsFile) myPaths.Add(mark.Location);
      myPaths.AddRange(solution.GetAllProjects().Select(p => p.ProjectFileLocation));
    }

    public ModificationCookie CreateCookie() => new ModificationCookie(myHandler.MakeWritable(new List<IProjectFile>(), myPaths.Distinct().ToList()));
  }

  /// <summary>The result of making the collection's files writable, for the time of a modification.</summary>
  public sealed class ModificationCookie : IDisposable
  {
    public ModificationCookie(EnsureWritableResult result) { EnsureWritableResult = result; }
    public EnsureWritableResult EnsureWritableResult { get; }
    public void Dispose() { }
  }
}
