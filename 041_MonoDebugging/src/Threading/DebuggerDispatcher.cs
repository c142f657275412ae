/*
 * Adapts the debugger's queued-task pump to the IScheduler interface. Queue posts actions as
 * main-thread user requests, Run pumps that queue on the calling thread until the lifetime ends,
 * and IsActive reports whether the caller is the main thread.
 */
using System;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;

namespace Mono.Debugging.Threading
{
  public class DebuggerDispatcher : IScheduler
  {
    private readonly Lifetime myLifetime;
    private readonly IQueuedTasks myQueuedTasks;

    public DebuggerDispatcher(Lifetime lifetime, IQueuedTasks queuedTasks)
    {
      myLifetime = lifetime;
      myQueuedTasks = queuedTasks;
    }
    
    public void Queue(Action action)
    {
      myQueuedTasks.QueueUserRequestToMainThread("socket event", action);
    }

    public void Run()
    {
      myQueuedTasks.Pump(() => myLifetime.IsNotAlive);
    }

    public bool IsActive => myQueuedTasks.IsMainThread();
    
    
    public bool OutOfOrderExecution { get; }
  }
}
