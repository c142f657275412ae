// Stand-in for the vendor platform's lifetime helpers for schedulers: an action started on a
// scheduler while a lifetime is alive, as a task that is cancelled when the lifetime ended first.
using System;
using System.Threading.Tasks;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;

namespace JetBrains.Util.Concurrency.Threading
{
  public static class SchedulerLifetimeEx
  {
    public static Task Start(this Lifetime lifetime, IScheduler scheduler, Action action) =>
      lifetime.StartAsync(scheduler, () =>
      {
        action();
        return Task.CompletedTask;
      });

    public static Task StartAsync(this Lifetime lifetime, IScheduler scheduler, Func<Task> action) =>
      lifetime.StartAsync<object>(scheduler, async () =>
      {
        await action();
        return null;
      });

    public static Task<T> StartAsync<T>(this Lifetime lifetime, IScheduler scheduler, Func<Task<T>> action)
    {
      var source = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
      scheduler.Queue(() =>
      {
        if (!lifetime.IsAlive)
        {
          source.TrySetCanceled();
          return;
        }
        Task<T> task;
        try
        {
          task = action();
        }
        catch (Exception e)
        {
          source.TrySetException(e);
          return;
        }
        task.ContinueWith(t =>
        {
          if (t.IsCanceled) source.TrySetCanceled();
          else if (t.IsFaulted) source.TrySetException(t.Exception!.InnerExceptions);
          else source.TrySetResult(t.Result);
        }, TaskContinuationOptions.ExecuteSynchronously);
      });
      return source.Task;
    }
  }
}
