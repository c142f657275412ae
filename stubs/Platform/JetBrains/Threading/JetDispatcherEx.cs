// Stand-in for the vendor platform's JetDispatcherEx: waits of the dispatcher's threads.
using System;
using System.Threading.Tasks;
using JetBrains.Lifetimes;

namespace JetBrains.Threading
{
  public static class JetDispatcherEx
  {
    /// <summary>Waits for the task up to the timeout; the lifetime's end cancels the wait.</summary>
    public static void WaitInterruptible(Task task, TimeSpan timeout, Lifetime lifetime)
    {
      if (!task.Wait(timeout, lifetime.ToCancellationToken()))
        throw new TimeoutException($"The task did not finish in {timeout}");
    }
  }
}
