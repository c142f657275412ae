// Stand-in for the vendor platform's file system tracker: whether it watches the file system, and
// the changes dispatched to the shell's listeners (also while it does not watch: those are the
// changes that the shell makes itself). While it watches, a file that a listener follows is watched
// on disk (from its nearest folder that exists, so a file whose folder is made later is seen too).
using System;
using System.IO;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.Environment;
using JetBrains.Application.SynchronizationPoint;
using JetBrains.Application.Threading;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.Util;

namespace JetBrains.Application.FileSystemTracker
{
  [EnvironmentComponent]
  public class FileSystemTrackerImpl : IFileSystemTracker
  {
    public FileSystemTrackerImpl(Lifetime lifetime, [CanBeNull] SynchronizationPoints synchronizationPoints, [CanBeNull] IThreading threading)
    {
    }

    public virtual bool Enabled { get; set; } = true;

    public ISignal<FileSystemEventPathTrie> Changes { get; } = new Signal<FileSystemEventPathTrie>();

    public void DispatchChange(FileSystemEventPathTrie changes)
    {
      Changes.Fire(changes);
    }

    public void AdviseFileChanges(Lifetime lifetime, VirtualFileSystemPath path, Action<FileSystemChangeDelta> handler)
    {
      Changes.Advise(lifetime, changes =>
      {
        if (changes.Paths.Contains(path)) handler(new FileSystemChangeDelta(new FileSystemChangeDelta[0], FileSystemChangeType.CHANGED, path, path));
      });
      if (!Enabled) return;
      var file = path.FullPath;
      var folder = Path.GetDirectoryName(file);
      while (folder != null && !Directory.Exists(folder)) folder = Path.GetDirectoryName(folder);
      if (folder == null) return;
      var watcher = new System.IO.FileSystemWatcher(folder, Path.GetFileName(file)) { IncludeSubdirectories = folder != Path.GetDirectoryName(file) };
      void OnChange(FileSystemChangeType type, string changed)
      {
        if (changed == file) handler(new FileSystemChangeDelta(new FileSystemChangeDelta[0], type, path, path));
      }
      watcher.Created += (_, e) => OnChange(FileSystemChangeType.ADDED, e.FullPath);
      watcher.Changed += (_, e) => OnChange(FileSystemChangeType.CHANGED, e.FullPath);
      watcher.Deleted += (_, e) => OnChange(FileSystemChangeType.DELETED, e.FullPath);
      watcher.Renamed += (_, e) => OnChange(FileSystemChangeType.RENAMED, e.FullPath);
      watcher.EnableRaisingEvents = true;
      lifetime.OnTermination(watcher.Dispose);
    }
  }
}
