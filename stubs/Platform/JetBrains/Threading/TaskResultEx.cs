// Stand-in for the vendor platform's extension methods that go on from a task's result: a
// projection, a time limit and a cancellation.
using System;
using System.Threading;
using System.Threading.Tasks;

namespace JetBrains.Threading
{
  public static class TaskResultEx
  {
    /// <summary>The projection of the task's result, once it has one.</summary>
    public static Task<TResult> Select<T, TResult>(this Task<T> task, Func<T, TResult> selector) =>
      task.ContinueWith(t => selector(t.Result), TaskContinuationOptions.ExecuteSynchronously);

    /// <summary>The task, else the exception made from the time limit when the task takes longer.</summary>
    public static async Task<T> ThrowAfter<T>(this Task<T> task, TimeSpan timeout, Func<TimeSpan, Exception> exception)
    {
      if (await Task.WhenAny(task, Task.Delay(timeout)) != task) throw exception(timeout);
      return await task;
    }

    /// <summary>The task, cancelled when the token is cancelled first.</summary>
    public static Task<T> CancelIf<T>(this Task<T> task, CancellationToken ct) => task.WaitAsync(ct);
  }
}
