/*
 * Collects the paths of files whose SQL project problems changed and asks the daemon to
 * re-highlight the matching documents, with a short throttle. The constructor subscribes to every
 * worker project in the storage; each reported problem adds its path to a shared set and fires a
 * grouping event. When that event runs, InvalidateDocuments maps the collected paths to documents
 * under a read lock, invalidates each distinct document once and empties the set. The set is only
 * touched on the main thread, which both the listener and the handler assert, so it needs no lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.Threading;
using JetBrains.Application.Threading.Dispatcher;
using JetBrains.Collections.Viewable;
using JetBrains.DocumentManagers;
using JetBrains.DocumentModel;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Rider.Backend.Features.Database.SqlProj.Projects;
using JetBrains.Threading;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Database.SqlProj.Daemon
{
  [SolutionComponent]
  internal class SqlProjDaemonProblemsManager
  {
    /// <summary>
    /// Delay in milliseconds for the grouping event, so a burst of problem reports leads to one
    /// invalidation pass instead of one per problem.
    /// </summary>
    private const int RehighlightThrottling = 150;
    
    [NotNull] private readonly ShellLocks myShellLocks;
    /// <summary>
    /// Paths reported since the last invalidation pass. It is a set, so the same file reported many
    /// times counts once.
    /// </summary>
    private readonly HashSet<VirtualFileSystemPath> myFilesWithProblems = new();
    private readonly DocumentToProjectFileMappingStorage myDocumentStorage;
    private readonly IDaemon myDaemon;
    private readonly GroupingEvent myGroupingEvent;

    public SqlProjDaemonProblemsManager(Lifetime lifetime, [NotNull] ShellLocks shellLocks,
      [NotNull] DocumentToProjectFileMappingStorage documentStorage,
      [NotNull] IDaemon daemon, [NotNull] SqlProjWorkerProjectsStorage storage)
    {
      myShellLocks = shellLocks;
      myDocumentStorage = documentStorage;
      myDaemon = daemon;

      // The event calls InvalidateDocuments after the throttle interval and stops working when the
      // given lifetime ends.
      myGroupingEvent = shellLocks.GroupingEvents.CreateEvent(lifetime, "Rehighlight documents in .sqlproj",
        TimeSpan.FromMilliseconds(RehighlightThrottling), Rgc.Invariant, InvalidateDocuments);

      // View calls WatchProject for each project already in the storage and for each one added
      // later, passing a lifetime that ends when that project is removed.
      storage.Projects.View(lifetime, (projectLifetime, _, project) => WatchProject(projectLifetime, project));
    }

    private void WatchProject(Lifetime projectLifetime, [NotNull] ISqlProjWorkerProject project)
    {
      myShellLocks.AssertMainThread();
      
      // The subscription is bound to the project's lifetime, so a removed project stops feeding
      // paths into the shared set.
      project.ListenToProblemsChanges(projectLifetime, problem =>
      {
        myShellLocks.AssertMainThread();
        
        myFilesWithProblems.Add(problem.Path);
        myGroupingEvent.FireIncoming();
      });
    }

    private void InvalidateDocuments()
    {
      myShellLocks.AssertMainThread();
      
      // Looking up documents and invalidating them happens under a read lock.
      using (ReadLockCookie.Create())
      {
        // Paths with no document are dropped, and Distinct keeps two paths that resolve to the
        // same document from invalidating it twice.
        foreach (var document in myFilesWithProblems.SelectNotNull(GetDocument).Distinct())
          myDaemon.Invalidate(nameof(SqlProjDaemonProblemsManager) + "." + nameof(InvalidateDocuments), document);
      }

      // The set is cleared even for paths that had no document, so those are not retried on a
      // later pass.
      myFilesWithProblems.Clear();
    }
    
    /// <summary>
    /// Returns null when no document is mapped to the path. The caller filters these out.
    /// </summary>
    [CanBeNull]
    private IDocument GetDocument([NotNull] VirtualFileSystemPath path) => myDocumentStorage.TryGetDocumentByPath(path);
  }
}
