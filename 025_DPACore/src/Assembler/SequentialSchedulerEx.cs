using System;
using System.Threading.Tasks;
using JetBrains.Lifetimes;
using JetBrains.Util;
using JetBrains.Util.Concurrency.Threading;

namespace DPA.Core.Assembler
{
  public static class SequentialSchedulerEx
  {
    /// <summary>
    /// Creates a scope on the sequential scheduler under a lifetime nested in the given one. The
    /// result is null when the lifetime ended first or the creation failed (the failure is
    /// logged); the nested lifetime then ends too, which tears down what was built.
    /// </summary>
    public static async Task<T> CreateScopeAsync<T>(this SequentialScheduler scheduler, string name, Lifetime lifetime,
      ILogger logger, Func<Lifetime, Task<T>> create) where T : class
    {
      var scopeLifetime = lifetime.CreateNested();
      scopeLifetime.Id = name;
      try
      {
        var source = new TaskCompletionSource<Task<T>>(TaskCreationOptions.RunContinuationsAsynchronously);
        scheduler.Queue(() =>
        {
          if (!scopeLifetime.Lifetime.IsAlive)
          {
            source.TrySetCanceled();
            return;
          }
          try
          {
            source.TrySetResult(create(scopeLifetime.Lifetime));
          }
          catch (Exception e)
          {
            source.TrySetException(e);
          }
        });
        var result = await await source.Task;
        if (result != null && scopeLifetime.Lifetime.IsAlive)
        {
          logger.Verbose($"{name} created");
          return result;
        }
      }
      catch (OperationCanceledException)
      {
        logger.Verbose($"{name} creation cancelled");
      }
      catch (Exception e)
      {
        logger.Error(e, $"{name} creation failed");
      }
      scopeLifetime.Terminate();
      return null;
    }
  }
}
