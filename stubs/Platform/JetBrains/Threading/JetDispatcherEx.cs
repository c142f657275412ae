// Stand-in for the vendor platform's JetDispatcherEx: waits of the dispatcher's threads, and work run asynchronously.
using System;
using System.Threading.Tasks;
using JetBrains.Lifetimes;

namespace JetBrains.Threading
{
  public static class JetDispatcherEx
  {
    /// <summary>Runs the asynchronous form of the work, for the lifetime; the stand-in's dispatcher always allows it, so the
    /// synchronous form is not run.</summary>
    public static void ExecuteAsyncIfAllowedOrSync(this JetDispatcher dispatcher, Lifetime lifetime, Action<Lifetime> asyncAction, Action syncAction) =>
      asyncAction(lifetime);

    /// <summary>Waits for the task up to the timeout; the lifetime's end cancels the wait.</summary>
    public static void WaitInterruptible(Task task, TimeSpan timeout, Lifetime lifetime)
    {
      if (!task.Wait(timeout, lifetime.ToCancellationToken()))
        throw new TimeoutException($"The task did not finish in {timeout}");
    }
  }
}
