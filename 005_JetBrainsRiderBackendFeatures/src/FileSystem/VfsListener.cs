/*
 * Receives batches of file-system changes from the protocol's file-system model and forwards them
 * to the file-system tracker. Each batch is folded into a path trie, which turns the flat delta
 * list into a tree of FileSystemChangeDelta. The result is dispatched at once unless PauseChanges
 * has returned a cookie that is still undisposed. In that case it is held and replayed in arrival
 * order when the cookie is disposed.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Application.changes;
using JetBrains.Application.FileSystemTracker;
using JetBrains.Application.Threading;
using JetBrains.Collections.Viewable;
using JetBrains.Diagnostics;
using JetBrains.Diagnostics.StringInterpolation;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rider.Model;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.FileSystem
{
  [SolutionComponent]
  public class VfsListener
  {
    private readonly ILogger myLogger;
    private readonly FileSystemTrackerImpl myFileSystemTracker;
    private readonly IShellLocks myLocks;
    /// <summary>
    /// Non-null exactly while changes are paused; set by PauseChanges and cleared by
    /// Cookie.Dispose.
    /// </summary>
    [CanBeNull] private Cookie myCookie;

    public VfsListener(Lifetime lifetime, ILogger logger, ISolution solution, FileSystemTrackerImpl fileSystemTracker)
    {
      myLogger = logger;
      myFileSystemTracker = fileSystemTracker;
      myLocks = solution.Locks;
      solution.GetProtocolSolution().GetFileSystemModel().Change.Advise(lifetime, HandleFileSystemChange);
    }

    private void HandleFileSystemChange([NotNull] RdDeltaBatch deltaBatch)
    {
      myLogger.Trace("Got {0} changes", deltaBatch.Deltas.Count);

      var trie = new VfsChangesTrie();
      foreach (var delta in deltaBatch.Deltas)
      {
        // Paths that fail to parse or are empty are dropped; an unknown delta type throws
        // ArgumentOutOfRangeException before anything from the batch is dispatched or stored.
        var path = VirtualFileSystemPath.TryParse(delta.Path, InteractionContext.Local);
        if (!path.IsNullOrEmpty())
        {
          var type = delta.Type switch
          {
            RdDeltaType.Added => FileSystemChangeType.ADDED,
            RdDeltaType.Removed => FileSystemChangeType.DELETED,
            RdDeltaType.Changed => FileSystemChangeType.CHANGED,
            _ => throw new ArgumentOutOfRangeException()
          };
          myLogger.Trace("Change {1} '{0}'", path, type);
          trie.Add(path, type);
        }
      }

      var deltas = trie.GetDeltas();
      // A batch whose trie yields no deltas is neither dispatched nor stored.
      if (CollectionUtil.Any(deltas))
      {
        if (myCookie != null)
        {
          myLogger.Trace("Store changes in the cookie");
          myCookie.Add(deltas);
        }
        else
        {
          DispatchChange(deltas);
        }
      }
      else
        myLogger.Trace("There is no changes to dispatch");
    }

    [NotNull]
    public IDisposable PauseChanges()
    {
      // Pauses do not nest: a second call before the first cookie is disposed fails this
      // assertion.
      Assertion.Assert(myCookie == null, "Pause changes cookie already exists");
      myLocks.AssertMainThread();

      myLogger.Trace("Pause changes");
      myCookie = new Cookie(this);
      return myCookie;
    }

    private void DispatchChange([NotNull] IList<FileSystemChangeDelta> deltas)
    {
      myFileSystemTracker.DispatchChange(new FileSystemChange(deltas));
    }

    private class VfsChangesTrie : FileSystemChangesPathTrieBase<FileSystemChangeType?>
    {
      public VfsChangesTrie() : base(FileSystemPathInternStrategy.DO_NOT_INTERN) { }

      public IList<FileSystemChangeDelta> GetDeltas()
      {
        return GetDeltas(_ => false);
      }

      protected override FileSystemChangeDelta CreateFileSystemChangeDelta(FileSystemChangeType? data,
        IList<FileSystemChangeDelta> childrenDeltas, VirtualFileSystemPath newPath)
      {
        // Trie nodes with no recorded type, such as a folder present only as the parent of changed
        // paths, are reported as CHANGED. Old and new path are the same because each protocol
        // delta carries a single path.
        var type = data ?? FileSystemChangeType.CHANGED;
        return new FileSystemChangeDelta(childrenDeltas, type, newPath, newPath);
      }
    }

    private class Cookie : IDisposable
    {
      private readonly VfsListener myVfsListener;
      private readonly List<IList<FileSystemChangeDelta>> myPendingDeltaLists;
      
      public Cookie(VfsListener vfsListener)
      {
        myVfsListener = vfsListener;
        myPendingDeltaLists = new List<IList<FileSystemChangeDelta>>();
      }

      public void Dispose()
      {
        myVfsListener.myLocks.LogAssertGuarded();
        
        myVfsListener.myLogger.Trace($"Resume, process {myPendingDeltaLists.Count} pending changes");
        // Cleared before replaying so that changes arriving from now on are dispatched directly
        // rather than stored in this finished cookie. Each stored batch is then dispatched as its
        // own FileSystemChange.
        myVfsListener.myCookie = null;

        foreach (var deltas in myPendingDeltaLists)
        {
          myVfsListener.DispatchChange(deltas);
        }
      }

      public void Add(IList<FileSystemChangeDelta> deltas)
      {
        myPendingDeltaLists.Add(deltas);
      }
    }
  }
}
