// Stand-in for the vendor platform's task-completion helpers.
using System;
using System.Threading;
using System.Threading.Tasks;

namespace JetBrains.Util
{
  public static class TaskCompletionSourceEx
  {
    /// <summary>Fails the task with the exception unless it completes within the timeout.</summary>
    public static void TrySetTimeout<T>(this TaskCompletionSource<T> source, Exception exception, TimeSpan timeout)
    {
      var timer = new Timer(_ => source.TrySetException(exception), null, timeout, Timeout.InfiniteTimeSpan);
      source.Task.ContinueWith(_ => timer.Dispose(), TaskScheduler.Default);
    }
  }
}
