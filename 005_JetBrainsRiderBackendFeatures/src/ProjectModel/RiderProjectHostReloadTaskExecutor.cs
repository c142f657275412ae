/*
 * Runs project structure reload actions while a single lock object keeps at most one running at a
 * time. Asynchronous requests run on a free-threaded task while holding the lock, then hand the
 * change to the main thread through ExecuteOrQueue. Synchronous requests run on the main thread
 * and throw if a reload already holds the lock. IsReady reports asynchronous requests as always
 * ready and synchronous ones as ready only while the lock is free.
 */
using System;
using JetBrains.Application.Threading;
using JetBrains.Application.Threading.Tasks;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.ProjectModel.ProjectsHost.Impl;
using JetBrains.ProjectModel.ProjectsHost.SolutionHost.Impl;
using Scheduling = JetBrains.Application.Threading.Tasks.Scheduling;

namespace JetBrains.Rider.Backend.Features.ProjectModel
{
  // RIDER-12673 Projects will be lost after two solution reloads in a row (ThreadHang, etc.)
  // This patch would disable such synchronous reloading
  [ProjectsHostComponent]
  public class RiderProjectHostReloadTaskExecutor : ProjectHostReloadTaskExecutor
  {
    private readonly Lifetime myLifetime;
    private readonly IShellLocks myLocks;
    private readonly object myLocker = new object();

    public RiderProjectHostReloadTaskExecutor(Lifetime lifetime, IShellLocks locks)
    {
      myLifetime = lifetime;
      myLocks = locks;
    }

    /// <summary>
    /// The lock check is only a snapshot: a background reload can take the lock before Execute is
    /// called.
    /// </summary>
    public override bool IsReady(bool async)
    {
      if (async) return true;
      if (!System.Threading.Monitor.TryEnter(myLocker)) return false;
      System.Threading.Monitor.Exit(myLocker);
      return true;
    }

    public override void Execute(Func<ProjectStructureChange> executeAction,
      Action<ProjectStructureChange> notifyAction, bool async)
    {
      // Both modes must be entered on the main thread.
      myLocks.AssertMainThread();

      if (async)
      {
        myLocks.Tasks.StartNew(myLifetime, Scheduling.FreeThreaded, () =>
        {
          // The lock covers executeAction and the queueing only; notifyAction runs later on the
          // main thread, outside the lock.
          lock (myLocker)
          {
            var change = executeAction();
            myLocks.ExecuteOrQueue(myLifetime, "Update project structure", () => notifyAction(change));
          }
        });
      }
      else
      {
        // TryEnter does not wait, so the main thread never blocks behind a background reload and
        // gets an exception instead.
        if (!System.Threading.Monitor.TryEnter(myLocker))
          throw new InvalidOperationException("Unable to execute sync reload request while another background operation is performing");

        try
        {
          var change = executeAction();
          notifyAction(change);

        }
        finally
        {
          // Releases the lock even when executeAction or notifyAction throws.
          System.Threading.Monitor.Exit(myLocker);
        }
      }
    }
  }
}
