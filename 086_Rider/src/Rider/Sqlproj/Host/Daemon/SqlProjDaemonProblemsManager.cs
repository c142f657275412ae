/*
 * Turns problem changes reported by sqlproj worker projects into daemon re-highlighting of the
 * affected files. Each project in the storage gets a listener that records the problem's path in a
 * shared set and fires a grouping event. The event merges bursts that arrive within the throttling
 * window, invalidates the documents for all recorded paths, and then empties the set. Both sides
 * assert the main thread, which keeps the set consistent without locking.
 */
using JetBrains.Application.I18n;
using JetBrains.Application.Threading;
using JetBrains.DocumentManagers;
using JetBrains.DocumentModel;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Properties.Universal;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Threading;
using JetBrains.Util;
using Rider.Sqlproj.Host.Extensions;
using Rider.Sqlproj.Host.Projects;
using Rider.Sqlproj.Host.Projects.Problems;
using static JetBrains.Collections.Viewable.ReactiveEx;

namespace Rider.Sqlproj.Host.Daemon;

[SolutionComponent(InstantiationEx.LegacyDefault)]
internal partial class SqlProjDaemonProblemsManager
{
    /// <summary>
    /// Milliseconds the grouping event waits so that it can merge incoming problems into one pass.
    /// </summary>
    private const int RehighlightThrottling = 150; // ms
    private readonly ISolution _solution;
    private readonly ShellLocks _shellLocks;
    private readonly DocumentToProjectFileMappingStorage _documentStorage;
    private readonly IDaemon _daemon;
    private readonly GroupingEvent _groupingEvent;
    /// <summary>
    /// Pending paths are held in a set, so a file reported several times within one window is
    /// invalidated only once.
    /// </summary>
    private readonly HashSet<VirtualFileSystemPath> _filesToInvalidate = new();

    public SqlProjDaemonProblemsManager(
        Lifetime lifetime,
        ISolution solution,
        ShellLocks shellLocks,
        DocumentToProjectFileMappingStorage documentStorage,
        IDaemon daemon,
        SqlProjWorkerProjectsStorage storage)
    {
        _solution = solution;
        _shellLocks = shellLocks;
        _documentStorage = documentStorage;
        _daemon = daemon;

        _groupingEvent = shellLocks.GroupingEvents.CreateEvent(
            lifetime,
            "Rehighlight documents in .sqlproj",
            TimeSpan.FromMilliseconds(RehighlightThrottling),
            Rgc.Guarded,
            InvalidateDocuments);
        
        // WatchProject runs for each project present now or added later, with a lifetime that ends
        // when the project leaves the storage and takes its listener with it.
        storage.Projects.View(
            lifetime,
            (projectLifetime, _, project) => WatchProject(projectLifetime, project));
    }

    private void WatchProject(Lifetime projectLifetime, SqlProject project)
    {
        _shellLocks.AssertMainThread();
        project.ListenToProblemsChanges(projectLifetime, problem =>
        {
            _shellLocks.AssertMainThread();
            InvalidateProblemDocument(problem);
        });
    }

    private void InvalidateDocuments()
    {
        _shellLocks.AssertMainThread();
        using var readLockCookie = ReadLockCookie.Create();
        foreach (var document in GetDocumentsToInvalidate(_filesToInvalidate))
            _daemon.Invalidate("SqlProjDaemonProblemsManager.InvalidateDocuments".NON_LOCALIZABLE(), document);
        // The set is cleared only after every recorded path has been invalidated.
        _filesToInvalidate.Clear();
    }

    private void InvalidateProblemDocument(SqlProjFileProblem problem)
    {
        _filesToInvalidate.Add(problem.Path);
        _groupingEvent.FireIncoming();
    }

    private IDocument GetDocument(IProjectFile projectFile) => _documentStorage.TryGetDocument(projectFile);
}
