// Stand-in for the vendor platform's TaskSchedulerEx: a task scheduler seen as a reactive scheduler.
using System;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Collections.Viewable;

namespace JetBrains.Util.Concurrency.Threading.Tasks
{
  public static class TaskSchedulerEx
  {
    public static IScheduler AsIScheduler(this TaskScheduler scheduler, bool outOfOrderExecution = false) => new TaskSchedulerWrapper(scheduler, outOfOrderExecution);

    private sealed class TaskSchedulerWrapper : IScheduler
    {
      private readonly TaskScheduler myScheduler;
      [ThreadStatic] private static TaskScheduler ourActive;

      public TaskSchedulerWrapper(TaskScheduler scheduler, bool outOfOrderExecution)
      {
        myScheduler = scheduler;
        OutOfOrderExecution = outOfOrderExecution;
      }

      public bool IsActive => ourActive == myScheduler;
      public bool OutOfOrderExecution { get; }

      public void Queue(Action action) => Task.Factory.StartNew(() =>
      {
        ourActive = myScheduler;
        try { action(); }
        finally { ourActive = null; }
      }, CancellationToken.None, TaskCreationOptions.None, myScheduler);
    }
  }
}
