/*
 * Persists MSBuild project files, either as full content or as a text diff, through the base
 * persister. Before each write it adds the path to the protocol model's DoNotStripFiles map. Both
 * persist methods hold a read lock. On the dispatcher thread they register and persist
 * immediately; on any other thread the same two steps are queued through ExecuteOrQueueReadLock,
 * bound to myLifetime. Registration always happens before the base write, in both branches.
 */
using System;
using System.Threading;
using JetBrains.Annotations;
using JetBrains.Application.Threading;
using JetBrains.DataFlow;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Platform.MsBuildHost.ProjectModel;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.ProjectModel.ProjectsHost.LiveTracking;
using JetBrains.ProjectModel.ProjectsHost.MsBuild;
using JetBrains.Rider.Model;
using JetBrains.RdBackend.Common.Features.ProjectModel.NuGet;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.ProjectModel.ProjectHosts;

[ProjectsHostComponent]
public class RiderMsBuildProjectPersister : MsBuildProjectPersister
{
    private readonly Lifetime myLifetime;
    private readonly ISolution mySolution;
    private readonly RiderProjectDocumentOperationModel myOperationModel;
    /// <summary>
    /// Supplies a distinct key for each DoNotStripFiles entry.
    /// </summary>
    private int myCounter;

    public RiderMsBuildProjectPersister(Lifetime lifetime, ILogger logger, ISolution solution,
        FileContentTracker fileContentTracker, MsBuildSessionHolder sessionHolder) :
        base(fileContentTracker, sessionHolder, logger)
    {
        myLifetime = lifetime;
        mySolution = solution;
        // The operation model is taken once from the protocol solution and shared by all persist
        // calls.
        myOperationModel = solution.GetProtocolSolution().GetRiderProjectDocumentOperationModel();
    }

    protected override void PersistImpl(VirtualFileSystemPath location, string content)
    {
        using (ReadLockCookie.Create())
        {
            if (mySolution.Locks.Dispatcher.CheckAccess())
            {
                DoNotStripFiles(location, () => content);
                base.PersistImpl(location, content);
            }
            else
            {
                Logger.Trace("[{2}] Queue persisting {0} with content {1}", location, content, Thread.CurrentThread.ManagedThreadId);
                // The lambda captures location and content, so the queued write uses the values
                // from this call.
                mySolution.Locks.ExecuteOrQueueReadLock(myLifetime, "ExecutePersistOnAllNugetFinished",
                    () =>
                    {
                        DoNotStripFiles(location, () => content);
                        base.PersistImpl(location, content);
                    });
            }
        }
    }

    protected override void PersistChangeImpl(VirtualFileSystemPath location, SimpleTextDiff diff, Action<SimpleTextDiffConflictException> onError)
    {
        using (ReadLockCookie.Create())
        {
            if (mySolution.Locks.Dispatcher.CheckAccess())
            {
                // The content is passed as a lambda, so the diff lines are joined only when trace
                // logging needs them.
                DoNotStripFiles(location, () => diff.NewLines.AggregateString(""));
                base.PersistChangeImpl(location, diff, onError);
            }
            else
            {
                // The guard avoids joining the diff lines when tracing is off.
                if (Logger.IsTraceEnabled())
                    Logger.Trace("[{2}] Queue persisting {0} with content {1}", location, diff.NewLines.AggregateString(""), Thread.CurrentThread.ManagedThreadId);
                mySolution.Locks.ExecuteOrQueueReadLock(myLifetime, "ExecutePersistOnAllNugetFinished",
                    () =>
                    {
                        DoNotStripFiles(location, () => diff.NewLines.AggregateString(""));
                        base.PersistChangeImpl(location, diff, onError);
                    });
            }
        }
    }

    private void DoNotStripFiles(VirtualFileSystemPath location, Func<string> getDebugContent)
    {
        if (Logger.IsTraceEnabled())
            Logger.Trace("Persisting {0} with content {1}", location, getDebugContent());

        // Interlocked.Increment keeps keys distinct across threads; successive calls get 1, 2, 3
        // and so on. Each entry is added under myLifetime.
        myOperationModel.DoNotStripFiles.Add(myLifetime, Interlocked.Increment(ref myCounter), location.FullPath);
    }
}
