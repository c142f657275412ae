/*
 * Runs a function or action on a scheduler and blocks until it completes. When the calling thread
 * is already on that scheduler, it runs the work inline.
 */
using JetBrains.Collections.Viewable;

namespace SqlServerDriver.Backend.Protocol.Utils;

internal static class SchedulerExtensions
{
    public static T QueueAndWait<T>(this IScheduler scheduler, Func<T> func)
    {
        if (scheduler.IsActive)
        {
            return func();
        }

        var task = new Task<T>(func);
        task.Start(scheduler.AsTaskScheduler());

        // Blocks the caller. An exception from the function arrives wrapped in an
        // AggregateException, unlike the inline path.
        return task.Result;
    }

    public static void QueueAndWait(this IScheduler scheduler, Action action)
    {
        if (scheduler.IsActive)
        {
            action();
            return;
        }

        var task = new Task(action);
        task.Start(scheduler.AsTaskScheduler());
        task.Wait();
    }
}
