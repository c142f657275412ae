// Stand-in for the vendor platform's helpers of the task host: an action queued as a background task.
using System;
using JetBrains.Application.Threading.Tasks;
using JetBrains.Lifetimes;

namespace JetBrains.Application.Threading
{
  public static class TaskHostEx
  {
    public static JetBrains.Application.Threading.Tasks.TaskBarrier CreateBarrier(this ITaskHost taskHost, Lifetime lifetime) =>
      new JetBrains.Application.Threading.Tasks.TaskBarrier(taskHost, lifetime);

    public static void Queue(this ITaskHost taskHost, Lifetime lifetime, Action action) =>
      taskHost.StartNew(lifetime, Scheduling.FreeThreaded, action);
  }
}
