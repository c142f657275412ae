using System;
using System.Threading;
using System.Threading.Tasks;
// MelbeTra disable CheckNamespace
// MelbeTra disable ArrangeTypeModifiers

namespace JetBrains.DotTrace.Sdk;

/// <summary>
/// Asynchronously signals between the producer (caller of <see cref="Set"/>) and the consumer (caller of <see cref="WaitAsync()"/>) - "Level synchronization".
/// </summary>
public class AsyncManualResetEvent
{
  /// <summary>
  /// Continuations always run asynchronously, so awaiting code never runs inline on the thread that
  /// completes the source. The field is volatile because Reset swaps it from other threads.
  /// </summary>
  private volatile TaskCompletionSource<bool> myTcs = new (TaskCreationOptions.RunContinuationsAsynchronously);

  /// <summary>
  /// Wait for a signal from the producer.
  /// </summary>
  /// <returns>Task that is successfully completed after <see cref="Set"/> (can be already completed). The next call of <see cref="Reset"/> starts the next iteration</returns>
  public Task WaitAsync()
  {
    return myTcs.Task;
  }
  /// <summary>
  /// Wait for a signal from the producer.
  /// </summary>
  /// <param name="cancellationToken">Cancellation token</param>
  /// <returns>Task that is successfully completed after <see cref="Set"/> (can be already completed). The next call of <see cref="Reset"/> starts the next iteration</returns>
  public Task WaitAsync(CancellationToken cancellationToken)
  {
    if (cancellationToken.IsCancellationRequested)
      return Task.FromCanceled(cancellationToken);
    // Read the field once: a concurrent Reset may replace it, and this waiter stays bound to the
    // iteration it saw.
    var task = myTcs.Task;
    if (task.IsCompleted)
      return task;
    var tcsWithCancel = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
    // Cancellation completes only the wrapper task; the shared task is untouched, so other waiters
    // still observe Set.
    var registration = cancellationToken.Register(() => tcsWithCancel.TrySetCanceled(cancellationToken));
    _ = task.ContinueWith(
      completedTask =>
      {
        if (completedTask.IsCanceled)
          tcsWithCancel.TrySetCanceled();
        else if (completedTask.IsFaulted)
          tcsWithCancel.TrySetException(completedTask.Exception?.InnerExceptions ?? (System.Collections.Generic.IEnumerable<Exception>)new Exception[] { completedTask.Exception! });
        else
          tcsWithCancel.TrySetResult(true);

        // Release the token registration once the shared task ends, so the token no longer refers
        // to the wrapper.
        registration.Dispose();
      },
      TaskScheduler.Default);
    return tcsWithCancel.Task;
  }

  /// <summary>
  /// Signal the event asynchronously. It will end <see cref="WaitAsync()"/>, even if it was called after <see cref="Set"/>
  /// </summary>
  public void Set()
  {
    // Copy the field first, so the completion targets the iteration current at Set. Completion is
    // immediate, so a later Reset sees a completed source; continuations still run asynchronously.
    var tcs = myTcs;
    tcs.TrySetResult(true);
  }

  /// <summary>
  /// Reset the event
  /// </summary>
  public void Reset()
  {
    TaskCompletionSource<bool> comparand;
    do
    {
      // Only a completed source is replaced; an unsignalled one is kept, so Reset before Set
      // leaves waiters pending. CompareExchange retries if another thread swapped the field
      // meanwhile.
      comparand = myTcs;
    }
    while (comparand.Task.IsCompleted && Interlocked.CompareExchange(ref myTcs, new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously), comparand) != comparand);
  }
}
