// Stand-in for the vendor platform's awaiting of a task that goes on, after it, on a given scheduler.
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace JetBrains.Util.Concurrency.Threading.Tasks
{
  public readonly struct SchedulerAwaitable<T> : INotifyCompletion
  {
    private readonly Task<T> myTask;
    private readonly TaskScheduler myScheduler;

    public SchedulerAwaitable(Task<T> task, TaskScheduler scheduler)
    {
      myTask = task;
      myScheduler = scheduler;
    }

    public SchedulerAwaitable<T> GetAwaiter() => this;
    public bool IsCompleted => false;
    public T GetResult() => myTask.GetAwaiter().GetResult();

    public void OnCompleted(Action continuation) =>
      myTask.ContinueWith(_ => continuation(), CancellationToken.None, TaskContinuationOptions.None, myScheduler);
  }

  public static class SchedulerAwaitableEx
  {
    /// <summary>Awaits the task and goes on on the scheduler.</summary>
    public static SchedulerAwaitable<T> ConfigureAwait<T>(this Task<T> task, TaskScheduler scheduler) => new SchedulerAwaitable<T>(task, scheduler);
  }
}
