// Stand-in for the vendor platform's scheduler helpers.
using System;

namespace JetBrains.Collections.Viewable
{
  public static class SchedulerEx
  {
    /// <summary>Runs the action now when on the scheduler's thread, else queues it.</summary>
    public static void InvokeOrQueue(this IScheduler scheduler, Action action)
    {
      if (scheduler.IsActive) action();
      else scheduler.Queue(action);
    }
  }
}
