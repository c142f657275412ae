using System;
using System.Diagnostics;
using System.Threading.Tasks;
using JetBrains.Application.Threading;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Threading;
using JetBrains.Util;
using TaskPriority = JetBrains.Util.Threading.Tasks.TaskPriority;

namespace JetBrains.Rider.Backend.Features.Components
{
  /// <summary>
  /// Completes once the reentrancy guard queue has drained, and shares one task across concurrent
  /// requests.
  /// </summary>
  internal class SyncImpulseHandler
  {
    private readonly Lifetime myLifetime;
    private readonly ILogger myLogger;
    private readonly IShellLocks myLocks;
    private Task<Unit> myCachedTask;

    public SyncImpulseHandler(Lifetime lifetime, ILogger logger, IShellLocks locks)
    {
      myLifetime = lifetime;
      myLogger = logger;
      myLocks = locks;
    }

    public Task<Unit> HandleAsync(Lifetime lifetime)
    {
      // The cached task is read and written only on the main thread, so no lock is needed.
      myLocks.AssertMainThread();
      var cachedTask = myCachedTask;
      if (cachedTask != null)
        return cachedTask;

      cachedTask = DoHandleAsync(lifetime);
      myCachedTask = cachedTask;
      // The synchronous continuation clears the cache so the next request starts a fresh wait.
      cachedTask.ContinueWith(_ =>
      {
        // clear outside of ReentrancyGuard.Execute
        myCachedTask = null;
        myLocks.AssertMainThread();
      }, SynchronousScheduler.Instance).NoAwait();
      return cachedTask;
    }

    private async Task<Unit> DoHandleAsync(Lifetime lifetime)
    {
      // Waiting stops when either the handler's lifetime or the request's lifetime ends.
      using var lifetimeDef = Lifetime.DefineIntersection(myLifetime, lifetime);
      var guard = myLocks.ReentrancyGuard;
      var traces = guard.EnableDiagnosticTraces(lifetimeDef.Lifetime);

      var stopwatch = new Stopwatch();
      
      var tcs = lifetime.CreateTaskCompletionSource<Unit>();
      void QueueAction()
      {
        // Queue to the ReentrancyGuard even before we done
        // (weight is used to queue our action after other actions that are already queued)
        guard.Queue(lifetime, "SyncImpulse::" + nameof(DoHandleAsync) + "::Queue", () =>
        {
          JetDispatcher.PumpMessagesOnce();

          // if there is nothing in ReentrancyGuard queue, SyncImpulse is done
          if (guard.IsEmpty)
          {
            myLogger.Info("SyncImpulse: done");
            tcs.TrySetResult(Unit.Instance);
          }
          else // otherwise continue waiting
          {
            QueueAction();

            // restart watchdog not often or when it is not running
            if (!stopwatch.IsRunning || stopwatch.Elapsed >= TimeSpan.FromSeconds(1))
            {
              var queuedActions = traces.GetQueuedActions().AggregateString(", ");
              myLogger.Info($"SyncImpulse: requeue request, ReentrancyGuard is not empty: {queuedActions}");
              stopwatch.Restart();
            }
          }
        }, TaskPriority.Low); // make sure that user actions go first
      }

      QueueAction();
      return await tcs.Task;
    }
  }
}
