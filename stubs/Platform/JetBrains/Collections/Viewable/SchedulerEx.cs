// Stand-in for the vendor platform's extension methods on IScheduler.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.Lifetimes;

namespace JetBrains.Collections.Viewable
{
  public static class SchedulerEx
  {
    /// <summary>Runs the action at once when called on the scheduler's thread, else queues it.</summary>
    public static void InvokeOrQueue(this IScheduler scheduler, Action action)
    {
      if (scheduler.IsActive) action();
      else scheduler.Queue(action);
    }

    /// <summary>Like InvokeOrQueue, but runs the action only while the lifetime is alive.</summary>
    public static void InvokeOrQueue(this IScheduler scheduler, Lifetime lifetime, Action action)
    {
      scheduler.InvokeOrQueue(() =>
      {
        if (lifetime.IsAlive) action();
      });
    }

    public static void AssertThread(this IScheduler scheduler)
    {
      if (!scheduler.IsActive) throw new InvalidOperationException($"Must be executed on the thread of {scheduler}");
    }

    /// <summary>A task scheduler whose tasks run on this scheduler.</summary>
    public static TaskScheduler AsTaskScheduler(this IScheduler scheduler) => new SchedulerTaskScheduler(scheduler);

    private sealed class SchedulerTaskScheduler : TaskScheduler
    {
      private readonly IScheduler myScheduler;

      public SchedulerTaskScheduler(IScheduler scheduler) { myScheduler = scheduler; }

      protected override void QueueTask(Task task) => myScheduler.Queue(() => TryExecuteTask(task));

      protected override bool TryExecuteTaskInline(Task task, bool taskWasPreviouslyQueued) =>
        !taskWasPreviouslyQueued && myScheduler.IsActive && TryExecuteTask(task);

      protected override IEnumerable<Task> GetScheduledTasks() => Enumerable.Empty<Task>();
    }
  }
}
