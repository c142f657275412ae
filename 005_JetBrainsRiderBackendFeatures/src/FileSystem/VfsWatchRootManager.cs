/*
 * Keeps a trie of file-system watch requests reported by the tracker and mirrors it into the
 * protocol model's WatchRoots, keyed by full path. When a request is added or removed, ViewRoots
 * updates the trie under its lock, marks the tracker not ready and fires a grouping event. That
 * event runs Sync on the main thread, which rewrites the model roots and marks the tracker ready
 * again. During solution loading, a task barrier holds later stages until a startup Sync has run
 * and the other side has answered a sync request.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using JetBrains.Annotations;
using JetBrains.Application.FileSystemTracker;
using JetBrains.Application.Threading;
using JetBrains.Collections;
using JetBrains.Core;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Tasks;
using JetBrains.Rd.Base;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model;
using JetBrains.Threading;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.FileSystem
{
    [SolutionComponent]
    public class VfsWatchRootManager
    {
        /// <summary>
        /// This is Done with the PowerSave flag cleared. The startup sync task runs at this stage,
        /// while the barrier below adds PowerSave back.
        /// </summary>
        private static readonly SolutionLoadTaskKinds ourSyncStage = SolutionLoadTaskKinds.Done & ~SolutionLoadTaskKinds.PowerSave;

        private class VfsRootsTrie : FileSystemPathTrie<List<FileSystemTrackerRequestCookie>>
        {
          public VfsRootsTrie() : base(true)
          {
          }

          /// <summary>
          /// Flattens the trie into one entry for each node that holds cookies.
          /// </summary>
          public IDictionary<VirtualFileSystemPath, RdWatchRootInfo> Map()
          {
            var result = new Dictionary<VirtualFileSystemPath, RdWatchRootInfo>();
            CollectRecursive(myRoot, result);
            return result;
          }

          /// <summary>
          /// A node's flags are the OR of its cookies' flags. A recursive root stops the descent,
          /// since it already covers its subtree: for example, /a recursive and /a/b non-recursive
          /// yield only /a.
          /// </summary>
          private void CollectRecursive(ITrieNode trieNode, Dictionary<VirtualFileSystemPath, RdWatchRootInfo> result)
          {
            var data = trieNode.Data;
            if (data != null)
            {
              var path = data.Select(x => x.Path).Distinct().SingleItem();
              Assertion.AssertNotNull(path, "Path should be the same in all cookies");

              var isDirectory = data.Any(x => x.IsDirectory);
              var isRecursive = data.Any(x => x.IsRecursive);
              result.Add(path, new RdWatchRootInfo(isDirectory, isRecursive));
              if (isRecursive)
                return;
            }

            foreach (var child in trieNode.Children)
              CollectRecursive(child, result);
          }
        }
        
        private readonly Lifetime myLifetime;
        private readonly FileSystemModel myFileSystemModel;
        private readonly ILogger myLogger;
        private readonly IShellLocks myLocks;
        private readonly VfsRootsTrie myTrie;
        private readonly GroupingEvent mySyncEvent;
        /// <summary>
        /// Changed only through UpdateFileSystemTrackerReadyState, which asserts that the trie lock
        /// is held.
        /// </summary>
        private bool myIsReady = true;

        public VfsWatchRootManager(Lifetime lifetime, ILogger logger, ISolution solution,
          FileSystemTrackerImpl fileSystemTracker,
          ISolutionLoadTasksScheduler scheduler)
        {
            myLifetime = lifetime;
            myLogger = logger;
            myLocks = solution.Locks;
            myFileSystemModel = solution.GetProtocolSolution().GetFileSystemModel();
            myFileSystemModel.FileSystemTrackerReady.SetValue(myIsReady);

            myTrie = new VfsRootsTrie();
            // Coalesces FireIncoming calls from request changes into delayed Sync runs, with a 300
            // ms delay.
            mySyncEvent = myLocks.GroupingEvents.CreateEvent(lifetime, "VfsManager.Sync",
                TimeSpan.FromMilliseconds(300), Rgc.Guarded, Sync);

            // Each request cookie the tracker reports for this lifetime is passed to ViewRoots.
            fileSystemTracker.ViewRoots(lifetime, ViewRoots);

            // Later load tasks are held until resumeCookie is disposed, which happens only when
            // the startup sync request reports Ready.
            var resumeCookie = scheduler.SetTasksBarrier(
              ourSyncStage | SolutionLoadTaskKinds.PowerSave,
              Strings.WaitForFileSystemTrackerSync_Text);
            scheduler.EnqueueTask(new SolutionLoadTask("Sync FileSystemTracker", ourSyncStage,
              () => { SyncOnStartup(resumeCookie); }));
            logger.Trace("Initialized");
        }

        private void SyncOnStartup(IDisposable resumeCookie)
        {
          myLogger.Verbose("Sync file system tracker during solution loading...");

          // Make sure that all changes to the trie happen on the main thread 
          mySyncEvent.CancelIncoming();
          // The model is brought up to date before the sync request is published.
          Sync();

          var syncRequest = new RdSyncRequest();
          // This lifetime is nested in the component's lifetime and ends on the first Ready, so
          // the handler runs at most once.
          var requestLifetimeDef = Lifetime.Define(myLifetime);
          var requestStopwatch = Stopwatch.StartNew();
          syncRequest.Ready.Advise(requestLifetimeDef.Lifetime, _ =>
          {
            requestLifetimeDef.Terminate();
            requestStopwatch.Stop();
            myLogger.Verbose("Sync file system tracker completed (Elapsed: {0:0.000} sec)",
              requestStopwatch.Elapsed.TotalSeconds);

            // Clears the finished request from the model, then disposes the cookie to lift the
            // load barrier.
            myFileSystemModel.SyncRequest.SetValue(null);
            resumeCookie.Dispose();            
          });

          myLogger.Verbose("SyncOnStartup: SyncRequest.SetValue");
          myLogger.Trace("Environment.ProcessorCount = " + Environment.ProcessorCount);          
          // The request is published only after Ready is advised, so an answer cannot be missed.
          myFileSystemModel.SyncRequest.SetValue(syncRequest);                    
        }

        private void ViewRoots(Lifetime cookieLifetime, FileSystemTrackerRequestCookie cookie)
        {
            // The first action runs when the cookie starts and the second when its lifetime ends.
            // Both mark the tracker not ready and schedule a Sync.
            cookieLifetime.TryBracket(()=>
            {
                lock (myTrie)
                {
                    var list = myTrie[cookie.Path];
                    if (list == null)
                    {
                        list = new List<FileSystemTrackerRequestCookie>();
                        myTrie.Add(cookie.Path, list);
                    }
                    
                    // Cookies for the same path share one list on a single node. The node is
                    // removed only when its last cookie goes.
                    list.Add(cookie);
                    UpdateFileSystemTrackerReadyState(false);
                    mySyncEvent.FireIncoming();
                }
            }, () =>
            {
                lock (myTrie)
                {
                    var list = myTrie[cookie.Path];
                    if (list != null)
                    {
                        list.Remove(cookie);
                        if (list.IsEmpty())
                            myTrie.Remove(cookie.Path);
                    }

                    UpdateFileSystemTrackerReadyState(false);
                    mySyncEvent.FireIncoming();
                }
            });
        }

        /// <summary>
        /// Must run on the main thread. Model keys start out marked outdated; each valid trie path
        /// is unmarked and gets its current RdWatchRootInfo, and whatever stays marked is removed.
        /// A path that is not valid on this OS is skipped, so an old model entry for it gets
        /// deleted.
        /// </summary>
        public void Sync()
        {
            myLocks.AssertMainThread();

            lock (myTrie)
            {
              var actual = myTrie.Map();
              var outdated = new HashSet<string>(myFileSystemModel.WatchRoots.Keys);

              foreach (var (path, recursive) in actual)
              {
                if (path.IsValidOnCurrentOS)
                {
                  var pathStr = path.FullPath;
                  outdated.Remove(pathStr);
                  myFileSystemModel.WatchRoots[pathStr] = recursive;
                }
              }

              foreach (var pathStr in outdated)
              {
                myFileSystemModel.WatchRoots.Remove(pathStr);
              }
              
              UpdateFileSystemTrackerReadyState(true);
            }
        }

        private void UpdateFileSystemTrackerReadyState(bool state)
        {
            Assertion.Assert(Monitor.IsEntered(myTrie), "Method should be locked");
            
            // Pushes to the model only on a real change, so repeated not-ready calls during bursts
            // send nothing.
            if (myIsReady == state) return;
            
            myIsReady = state;
            myLogger.Verbose("Ready: {0}", myIsReady);
            myFileSystemModel.FileSystemTrackerReady.SetValue(myIsReady);
        }
    }
}
