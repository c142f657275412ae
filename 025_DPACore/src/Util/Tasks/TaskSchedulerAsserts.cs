/*
 * Records, per thread, which TaskScheduler is currently running a wrapped work item, so code can
 * check that it runs under an expected scheduler or scheduler manager. GetTask wraps a work item
 * so the thread-local context is set for the duration of the call and cleared afterwards. The
 * check methods read that context, which is null outside a wrapped call.
 */
using JetBrains.Annotations;
using JetBrains.Common.Util.Tasks;
using JetBrains.Diagnostics;
using System;
using System.Threading.Tasks;
using JetBrains.Common.Util;
using JetBrains.Core;

namespace DPA.Core.Util.Tasks
{
  public static class TaskSchedulerAsserts
  {
    /// <summary>
    /// One slot per thread, so a context set on one thread is never seen on another.
    /// </summary>
    private static readonly System.Threading.ThreadLocal<TaskScheduler> ourCurrentSchedulerContext = new System.Threading.ThreadLocal<TaskScheduler>();

    public static System.Action<IExecutionController> GetTask(TaskScheduler scheduler, System.Action<IExecutionController> task)
    {
      return controller =>
      {
        try
        {
          ourCurrentSchedulerContext.Value = scheduler;
          task(controller);
        }
        finally
        {
          // Cleared in finally, so an exception still resets it. It is set to null, not restored
          // to any earlier value.
          ourCurrentSchedulerContext.Value = null;
        }
      };
    }

    public static Func<IExecutionController, T> GetTask<T>(TaskScheduler scheduler, Func<IExecutionController, T> task)
    {
      return controller =>
      {
        try
        {
          ourCurrentSchedulerContext.Value = scheduler;
          return task(controller);
        }
        finally
        {
          ourCurrentSchedulerContext.Value = null;
        }
      };
    }

    /// <summary>
    /// Reference comparison; returns false on any thread that is not inside a wrapped call.
    /// </summary>
    public static bool IsSchedulerThread(this ITaskScheduler taskScheduler) => taskScheduler == ourCurrentSchedulerContext.Value;

    [AssertionMethod]
    public static void AssertCurrentThread(this ITaskScheduler taskScheduler)
    {
      var taskSchedulerContext = ourCurrentSchedulerContext.Value;
      // Fails first when no scheduler context is set, then when the context belongs to a different
      // scheduler.
      Assertion.Assert(taskSchedulerContext != null, "empty thread context");
      Assertion.Assert(taskScheduler == taskSchedulerContext, "invalid thread context");
    }

    /// <summary>
    /// Asserts the task scheduler manager.
    /// </summary>
    /// <param name="taskSchedulerManager">The task scheduler manager.</param>
    [AssertionMethod]
    public static void AssertCurrentThread(this ITaskSchedulerManager taskSchedulerManager)
    {
      var taskSchedulerContext = ourCurrentSchedulerContext.Value;
      Assertion.Assert(taskSchedulerContext != null, "empty thread context");
      // Passes for any scheduler whose SchedulerManager is this manager, not just one particular
      // scheduler.
      Assertion.Assert(taskSchedulerManager == taskSchedulerContext.SchedulerManager, "invalid thread context");
    }
  }
}
