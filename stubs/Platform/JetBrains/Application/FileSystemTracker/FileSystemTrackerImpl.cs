// Stand-in for the vendor platform's file system tracker: whether it watches the file system, the
// paths its listeners watch (which the IDE is asked to watch for it), and the changes dispatched to
// them (also while it does not watch: those are the changes that the shell makes itself or that
// the IDE reports). A folder that a component asks to follow is watched on disk (through the
// runtime's file system watcher) for as long as it asks; each change is told as a change of the
// folder's subtree, with the file's change below it. While it watches, a file that a listener
// follows is watched on disk (from its nearest folder that exists, so a file whose folder is made
// later is seen too).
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
    private readonly ViewableSet<FileSystemTrackerRequestCookie> myRequests = new ViewableSet<FileSystemTrackerRequestCookie>();

    public FileSystemTrackerImpl(Lifetime lifetime, [CanBeNull] SynchronizationPoints synchronizationPoints, [CanBeNull] IThreading threading)
    {
    }

    public virtual bool Enabled { get; set; } = true;

    public ISignal<FileSystemChange> Changes { get; } = new Signal<FileSystemChange>();

    /// <summary>It dispatches each change at once.</summary>
    public IViewableProperty<bool> AutoCommitAllowed { get; } = new ViewableProperty<bool>(true);
    public IViewableProperty<bool> AutoCommitEnabled { get; } = new ViewableProperty<bool>(true);

    public void DispatchChange(FileSystemEventPathTrie changes) =>
      DispatchChange(new FileSystemChange(changes.Paths.Select(path => new FileSystemChangeDelta(null, FileSystemChangeType.CHANGED, path, path)).ToList()));

    public void DispatchChange(FileSystemChange change)
    {
      Changes.Fire(change);
    }

    public void AdviseDirectoryChanges(Lifetime lifetime, JetBrains.Util.VirtualFileSystemPath directory, bool includeSubTree, System.Action<FileSystemChangeDelta> handler)
    {
      if (!System.IO.Directory.Exists(directory.FullPath)) return;
      var watcher = new System.IO.FileSystemWatcher(directory.FullPath) { IncludeSubdirectories = includeSubTree };
      // The folder's delta holds the change of its file.
      void Fire(JetBrains.Util.FileSystemChangeType type, string oldPath, string newPath) => lifetime.TryExecute(() => handler(new FileSystemChangeDelta(
        new System.Collections.Generic.List<FileSystemChangeDelta> { new FileSystemChangeDelta(null, type,
          JetBrains.Util.VirtualFileSystemPath.Parse(oldPath, directory.InteractionContext), JetBrains.Util.VirtualFileSystemPath.Parse(newPath, directory.InteractionContext)) },
        JetBrains.Util.FileSystemChangeType.SUBTREE_CHANGED, directory, directory)));
      watcher.Created += (_, e) => Fire(JetBrains.Util.FileSystemChangeType.ADDED, e.FullPath, e.FullPath);
      watcher.Deleted += (_, e) => Fire(JetBrains.Util.FileSystemChangeType.DELETED, e.FullPath, e.FullPath);
      watcher.Changed += (_, e) => Fire(JetBrains.Util.FileSystemChangeType.CHANGED, e.FullPath, e.FullPath);
      watcher.Renamed += (_, e) => Fire(JetBrains.Util.FileSystemChangeType.RENAMED, e.OldFullPath, e.FullPath);
      watcher.EnableRaisingEvents = true;
      lifetime.OnTermination(watcher.Dispose);
    }

    public void AdviseFileChanges(Lifetime lifetime, VirtualFileSystemPath path, Action<FileSystemChangeDelta> handler)
    {
      var cookie = new FileSystemTrackerRequestCookie(path, false, false);
      lifetime.Bracket(() => myRequests.Add(cookie), () => myRequests.Remove(cookie));
      Changes.Advise(lifetime, change =>
      {
        foreach (var delta in change.GetFlattenedDeltas().Where(d => d.NewPath == path || d.OldPath == path).ToList())
          handler(delta);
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

    /// <summary>Calls the handler for each path that a listener watches, with a lifetime that lasts while it is watched.</summary>
    public void ViewRoots(Lifetime lifetime, Action<Lifetime, FileSystemTrackerRequestCookie> handler) => myRequests.View(lifetime, handler);
  }
}
