// Stand-in for the vendor platform's asynchronous views of concurrent properties.
using System;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;

namespace JetBrains.Util.DataFlow.Concurrency
{
  public static class IConcurrentPropertyAsyncEx
  {
    /// <summary>
    /// Runs the handler on the scheduler for the current value and for each new one. A new value
    /// ends the lifetime of the handler's run for the value before, so only the latest value's
    /// run goes on. The task ends with the lifetime.
    /// </summary>
    public static Task ViewLatestAsync<T>(IConcurrentProperty<T> property, Lifetime lifetime, TaskScheduler scheduler, Func<Lifetime, T, Task> handler)
    {
      LifetimeDefinition current = null;
      property.View(lifetime, value =>
      {
        var definition = lifetime.CreateNested();
        Interlocked.Exchange(ref current, definition)?.Terminate();
        Task.Factory.StartNew(() => handler(definition.Lifetime, value), CancellationToken.None, TaskCreationOptions.None, scheduler).Unwrap()
          .ContinueWith(task =>
          {
            if (!task.Exception.IsOperationCanceled()) Log.GetLog(typeof(IConcurrentPropertyAsyncEx)).Error(task.Exception.GetBaseException());
          }, TaskContinuationOptions.OnlyOnFaulted);
      });
      var end = new TaskCompletionSource();
      lifetime.OnTermination(() => end.TrySetResult());
      return end.Task;
    }
  }
}
