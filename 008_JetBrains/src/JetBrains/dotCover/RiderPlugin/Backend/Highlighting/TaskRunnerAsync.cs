/*
 * Serializes asynchronous jobs by chaining each Run's func after the previous job on the guarded
 * main-thread scheduler, so jobs run one at a time in call order, and logs any job that faults.
 */
using System;
using System.Threading.Tasks;
using JetBrains.Lifetimes;
using JetBrains.Application.Threading;
using JetBrains.dotCover.Shared.Logging;
using JetBrains.RdBackend.Common.Features.Daemon;
using JetBrains.Util;

namespace JetBrains.dotCover.RiderPlugin.Backend.Highlighting
{
  internal class TaskRunnerAsync : DotCoverRiderMarkupModelContributor.ITaskRunner
  {
    private readonly ILogger myLogger;
    private readonly IShellLocks myShellLocks;
    private Task myTask;

    public TaskRunnerAsync(ILogger logger, IShellLocks shellLocks)
    {
      myLogger = logger;
      myShellLocks = shellLocks;
      // Seeded with a completed task, so the first Run's job can start at once.
      myTask = Task.CompletedTask;
    }

    public void Run(Lifetime lifetime, Func<Task> func)
    {
      // TaskContinuationOptions.None lets the next job run even if the previous one faulted or was
      // cancelled. Unwrap makes myTask wait for the task func returns, not just for func's call,
      // so jobs do not overlap.
      myTask = myTask.ContinueWith(_ => func(), lifetime, TaskContinuationOptions.None, myShellLocks.Tasks.GuardedMainThreadScheduler).Unwrap();
      // Only faults are logged; completed and cancelled jobs are skipped.
      myTask.ContinueWith(t => myLogger.LogAggregatedException(t.Exception),
        TaskContinuationOptions.NotOnRanToCompletion | TaskContinuationOptions.NotOnCanceled | TaskContinuationOptions.ExecuteSynchronously);
    }
  }
}
