// Stand-in for the vendor platform's file system tracker: whether it watches the file system, the
// paths its listeners watch (which the IDE is asked to watch for it), and the changes dispatched to
// them (also while it does not watch: those are the changes that the shell makes itself or that
// the IDE reports).
using System;
using System.Linq;
using JetBrains.Application.SynchronizationPoint;
using JetBrains.Application.Threading;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.Util;

namespace JetBrains.Application.FileSystemTracker
{
  public class FileSystemTrackerImpl : IFileSystemTracker
  {
    private readonly ViewableSet<FileSystemTrackerRequestCookie> myRequests = new ViewableSet<FileSystemTrackerRequestCookie>();

    public FileSystemTrackerImpl(Lifetime lifetime, SynchronizationPoints synchronizationPoints, IThreading threading)
    {
    }

    public virtual bool Enabled { get; set; } = true;

    public ISignal<FileSystemChange> Changes { get; } = new Signal<FileSystemChange>();

    public void DispatchChange(FileSystemEventPathTrie changes) =>
      DispatchChange(new FileSystemChange(changes.Paths.Select(path => new FileSystemChangeDelta(null, FileSystemChangeType.CHANGED, path, path)).ToList()));

    public void DispatchChange(FileSystemChange change)
    {
      Changes.Fire(change);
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
    }

    /// <summary>Calls the handler for each path that a listener watches, with a lifetime that lasts while it is watched.</summary>
    public void ViewRoots(Lifetime lifetime, Action<Lifetime, FileSystemTrackerRequestCookie> handler) => myRequests.View(lifetime, handler);
  }
}
