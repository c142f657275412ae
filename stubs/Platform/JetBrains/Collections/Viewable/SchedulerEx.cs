// Stand-in for the vendor platform's extension methods on IScheduler.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace JetBrains.Collections.Viewable
{
  public static class SchedulerEx
  {
    /// <summary>A task scheduler that runs each task as an action queued to the scheduler.</summary>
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
