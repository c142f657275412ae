/*
 * Runs queued actions one at a time on whatever thread calls StartProcessing. Every add, Stop and
 * TryRestart goes through a single-slot semaphore, so a closed-state check and the step it guards
 * cannot interleave with closing. Stop closes the collection, and TryRestart swaps in a fresh one,
 * which needs a new StartProcessing call; lifetime termination closes the queue for good.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Core;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Rider.PMC.PowerShell.Util;

namespace JetBrains.Rider.PMC.PowerShell.Execution
{
  /// <summary>
  /// A class that allows for serialized, single-stream  execution of operations that otherwise
  /// cannot be executed in parallel because of being thread-unsafe:
  /// 
  /// 1. PowerShell interop
  /// 2. VS "internal" APIs that are not thread-safe (e.g. SetActiveProject)
  /// 3. Dte.* APIs that are super flaky despite being public
  /// </summary>
  public class PowerShellOperationsQueue
  {
    private readonly ILog _logger = Log.GetLog<PowerShellOperationsQueue>();

    /// <summary>
    /// Not readonly because TryRestart replaces a completed collection with a new one.
    /// </summary>
    private BlockingCollection<Action> _operations = new BlockingCollection<Action>();
    private readonly SemaphoreSlim _semaphore = new SemaphoreSlim(1, 1);
    /// <summary>
    /// Set only by lifetime termination and never cleared, so from then on every enqueue and
    /// TryRestart refuses.
    /// </summary>
    private volatile bool _isTerminated;

    public PowerShellOperationsQueue(Lifetime lifetime)
    {
      lifetime.OnTermination(() => 
      {
        _semaphore.Lock(() =>
        {
          _isTerminated = true;
          _operations.CompleteAdding();
        });
      });
    }
    
    /// <summary>
    /// The returned task ends once the action is added, not once it has run. On a closed queue the
    /// action is dropped with only a warning, and Enqueue behaves the same way.
    /// </summary>
    public async Task EnqueueAsync(Action operation)
    {
      await _semaphore.LockAsync(() =>
        ExecuteIfNotClosed(() => _operations.Add(operation))
      );
    }
    
    public void Enqueue(Action operation)
    {
      _semaphore.Lock(() =>
        ExecuteIfNotClosed(() => _operations.Add(operation))
      );
    }
    
    public Task EnqueueAndWaitAsync(Action operation)
    {
      return EnqueueAndWaitAsync(() =>
      {
        operation();

        return Unit.Instance;
      });
    }
    
    public async Task<T> EnqueueAndWaitAsync<T>(Func<T> operation)
    {
      var tcs = new TaskCompletionSource<T>();
      
      await _semaphore.LockAsync(() =>
      {
        // Unlike Enqueue, a closed queue reaches the caller here, as a task faulted with
        // InvalidOperationException.
        if (_isTerminated || _operations.IsAddingCompleted)
        {
          _logger.Warn("Attempted to enqueue an operation on a closed queue");
          tcs.SetException(new InvalidOperationException("Operation failed, the queue has been closed."));
          
          return;
        }
        
        // The wrapper routes the result or the exception into tcs, so failures reach the awaiting
        // caller instead of the StartProcessing error log.
        _operations.Add(() =>
        {
          try
          {
            var result = operation();
            tcs.SetResult(result);
          }
          catch (Exception ex)
          {
            tcs.SetException(ex);
          }
        });
      });
      
      return await tcs.Task;
    }

    /// <summary>
    /// Returns false only after termination. After Stop it installs an empty collection, and on an
    /// open queue it changes nothing.
    /// </summary>
    public bool TryRestart()
    {
      return _semaphore.Lock(() =>
      {
        if (_isTerminated)
        {
          _logger.Warn("Attempted to restart a terminated queue");

          return false;
        }
        
        if (_operations.IsAddingCompleted)
        {
          // A StartProcessing loop bound to the old collection drains what is left in it and then
          // exits; StartProcessing must be called again to serve this one.
          _operations = new BlockingCollection<Action>();
        }

        return true;
      });
    }

    public void Stop()
    {
      _semaphore.Lock(() =>
      {
        ExecuteIfNotClosed(() => _operations.CompleteAdding());
      });
    }

    /// <summary>
    /// Blocks the caller: GetConsumingEnumerable waits for actions and ends only when the
    /// collection it started on is closed and empty.
    /// </summary>
    public void StartProcessing()
    {
      foreach (var operation in _operations.GetConsumingEnumerable())
      {
        try
        {
          operation();
        }
        catch (Exception ex)
        {
          // A failing action is logged, and the loop goes on with the next one.
          _logger.Error(ex, "Exception occurred while executing queued operation");
        }
      }
    }
    
    private void ExecuteIfNotClosed(Action action)
    {
      if (!_isTerminated && !_operations.IsAddingCompleted)
      {
        action();
      }
      else
      {
        _logger.Warn("Attempted to work with a closed queue");
      }
    }
  }
}
