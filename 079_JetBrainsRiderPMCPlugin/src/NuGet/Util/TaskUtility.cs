/*
 * Helpers that start a set of tasks and make sure their failures are passed to a callback or
 * written to a log.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Util;

namespace JetBrains.Rider.PMC.Plugin.NuGet.Util
{
  public static class TaskUtility
  {
    /// <summary>
    /// Starts one task per source right away, keyed by keySelector; duplicate keys make
    /// ToDictionary throw.
    /// </summary>
    public static IReadOnlyDictionary<string, Task<TValue>> ObserveErrorsAsync<TSource, TValue>(
      IEnumerable<TSource> sources, Func<TSource, string> keySelector,
      Func<TSource, CancellationToken, Task<TValue>> valueSelector,
      Action<Task, object> observeErrorAction, CancellationToken cancellationToken)
    {
      return sources.ToDictionary(keySelector, s =>
      {
        var task = valueSelector(s, cancellationToken);
        // The source is passed as continuation state, so the callback knows which source faulted.
        // Cancelling the token also cancels this error callback.
        task.ContinueWith(observeErrorAction, s, cancellationToken, TaskContinuationOptions.OnlyOnFaulted, TaskScheduler.Current);
        return task;
      });
    }
    
    public static async Task<IEnumerable<T>> ExecuteWithErrorLoggingAsync<T>(this IEnumerable<Task<T>> tasks, ILogger logger)
    {
      // The sequence is listed once so the same tasks get continuations and are awaited;
      // re-enumerating a lazy sequence could create new tasks.
      var tasksList = tasks.ToList();
      foreach (var task in tasksList)
      {
        task.ContinueWith(t => LogError(t, logger), TaskContinuationOptions.OnlyOnFaulted);
      }

      // Failures are logged by the continuations, but WhenAll still rethrows to the caller.
      return await Task.WhenAll(tasksList);
    }

    private static void LogError(Task task, ILogger logger)
    {
      if (task.Exception == null)
        return;
      
      // Flatten unwraps nested AggregateExceptions, so each underlying exception is logged
      // separately.
      foreach (var exception in task.Exception.Flatten().InnerExceptions)
        logger.Error(exception);
    }
  }
}
