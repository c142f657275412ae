// Stand-in for the vendor platform's ProjectFileDataCacheBase: the data that a cache builds from a
// file of each project (the file its derived cache processes), kept until the file changes on disk.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JetBrains.Application.changes;
using JetBrains.Application.Threading;
using JetBrains.Lifetimes;
using JetBrains.Util;

namespace JetBrains.ProjectModel.Caches
{
  public abstract class ProjectFileDataCacheBase<T> where T : class
  {
    private readonly Dictionary<VirtualFileSystemPath, (DateTime stamp, T data)> myData = new Dictionary<VirtualFileSystemPath, (DateTime, T)>();

    protected ProjectFileDataCacheBase(Lifetime lifetime, ISolution solution, ISolutionCaches caches, ChangeManager changeManager, IShellLocks locks)
    {
    }

    protected abstract T BuildRawData(VirtualFileSystemPath filePath);

    protected abstract bool ShouldProcessChangedFile(IProjectFile changedFile, IProject project);

    /// <summary>The data of the project's processed file, built anew where the file changed since; null without such a file.</summary>
    public T GetData(IProject project)
    {
      var file = project.GetAllProjectFiles().FirstOrDefault(f => ShouldProcessChangedFile(f, project));
      if (file == null) return null;
      var stamp = File.GetLastWriteTimeUtc(file.Location.FullPath);
      lock (myData)
        if (myData.TryGetValue(file.Location, out var cached) && cached.stamp == stamp) return cached.data;
      var data = BuildRawData(file.Location);
      lock (myData) myData[file.Location] = (stamp, data);
      return data;
    }
  }
}
