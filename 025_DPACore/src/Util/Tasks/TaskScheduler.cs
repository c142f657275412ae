/*
 * Runs work items through an ICanScheduleTask, tying each one to an async lifetime. Each item is
 * wrapped so that, while it runs, the thread-local context in TaskSchedulerAsserts names this
 * scheduler. An optional bracket object from the factory is created before the work and disposed
 * after it. The work receives the cancellation token of the lifetime it was scheduled with, and
 * items scheduled without their own lifetime share one session-wide async lifetime built in the
 * constructor.
 */
using DPA.Core.Session;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Common.Util.Tasks;
using JetBrains.Util;
using JetBrains.Util.Logging;
using System;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Common.Util;
using JetBrains.Core;
using JetBrains.Lifetimes;

namespace DPA.Core.Util.Tasks
{
  public class TaskScheduler : ITaskScheduler
  {
    private static readonly ILogger ourLog = Logger.GetLogger<TaskScheduler>();
    private readonly AsyncLifetime myGlobalTasksLifetime;
    
    private readonly ICanScheduleTask myCanScheduleTask;
    [CanBeNull]
    private readonly Func<IDisposable> myTaskBracketsFactory;
    private readonly string myMoniker;

    public ITaskSchedulerManager SchedulerManager { get; }

    public TaskScheduler(
      Lifetime globalTasksLifetime,
      ITaskSchedulerManager taskSchedulerManager,
      [NotNull] ICanScheduleTask canScheduleTask,
      [CanBeNull] Func<IDisposable> taskBracketsFactory, string moniker)
    {
      // Shared lifetime for ScheduleWithGlobalLifetime; its name is the parent's Id followed by "
      // tasks".
      myGlobalTasksLifetime = new AsyncLifetime(globalTasksLifetime, $"{globalTasksLifetime.Id} tasks");
      SchedulerManager = taskSchedulerManager;
      // A null canScheduleTask throws here, at construction, rather than on first scheduling.
      myCanScheduleTask = canScheduleTask ?? throw new ArgumentNullException(nameof(canScheduleTask));
      myTaskBracketsFactory = taskBracketsFactory;
      myMoniker = moniker;
    }

    public Task Schedule(AsyncLifetime taskLifetime, Action<CancellationToken> task, string taskName = null)
    {
      // TrackTask registers the started task with taskLifetime. The execution controller passed in
      // is not given to the work, which receives taskLifetime.Token instead.
      return taskLifetime.TrackTask(() => myCanScheduleTask.Schedule(TaskSchedulerAsserts.GetTask(this, ec =>
      {
        // A new bracket is made for each run. When there is no factory, the using gets null and
        // disposes nothing.
        using (myTaskBracketsFactory?.Invoke())
        {
          task(taskLifetime.Token);
        }
      })));
    }

    public Task<T> Schedule<T>(AsyncLifetime taskLifetime, Func<CancellationToken, T> task, string taskName = null)
    {
      return taskLifetime.TrackTask(() => myCanScheduleTask.Schedule(TaskSchedulerAsserts.GetTask(this, ec =>
      {
        using (myTaskBracketsFactory?.Invoke())
        {
          // Same wrapping as the non-generic overload, with the work's result returned through the
          // task.
          return task(taskLifetime.Token);
        }
      })));
    }

    /// <summary>
    /// Schedule background task with lifetime of whole session
    /// It will be cancelled on session close.
    /// </summary>
    public Task ScheduleWithGlobalLifetime(Action<CancellationToken> task, string taskName)
    {
      return Schedule(myGlobalTasksLifetime, task, taskName);
    }

    /// <summary>
    /// Schedule background task with lifetime of whole session
    /// It will be cancelled on session close.
    /// </summary>
    public Task<T> ScheduleWithGlobalLifetime<T>(Func<CancellationToken, T> task, string taskName)
    {
      return Schedule(myGlobalTasksLifetime, task, taskName);
    }
  }
}
