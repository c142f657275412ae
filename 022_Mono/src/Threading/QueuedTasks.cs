/*
 * Runs debugger work in order on one thread. Any thread appends a typed task under a lock and
 * pulses. A thread that calls Pump takes the main-thread role. It then repeatedly takes the first
 * queued task whose type matches its mask and runs it outside the lock, until its condition holds
 * or the deadline passes. InvokeOrQueue runs a task inline when called on the pumping thread, so
 * tasks that queue more work do not wait on themselves.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using JetBrains.Util;
using Mono.Debugging.Autofac;

namespace Threading
{
  /// <summary>
  /// The debugger's main thread queue: runtime events and user requests are queued from any thread
  /// and run, in order, on the thread that pumps the queue.
  /// </summary>
  [DebuggerSessionComponent]
  public class QueuedTasks : IQueuedTasks
  {
    private readonly ILogger myLogger;
    private readonly object myLock = new();
    /// <summary>
    /// A linked list, so Pump can take a matching task from the middle and leave the rest in order.
    /// </summary>
    private readonly LinkedList<(QueuedDebuggerTaskType Type, string Description, Action Action)> myQueue = new();
    /// <summary>
    /// The thread now pumping; null when none pumps, and IsMainThread is then false on every
    /// thread.
    /// </summary>
    private Thread myMainThread;

    public QueuedTasks(ILogger logger)
    {
      myLogger = logger;
    }

    public void QueueUserRequestToMainThread(string description, Action action) => Queue(QueuedDebuggerTaskType.UserRequest, description, action);

    public void QueueRuntimeEventToMainThread(string description, Action action) => Queue(QueuedDebuggerTaskType.RuntimeEvent, description, action);

    private void Queue(QueuedDebuggerTaskType type, string description, Action action)
    {
      lock (myLock)
      {
        myQueue.AddLast((type, description, action));
        // Wakes a pump waiting in Pump so it takes the new task at once.
        Monitor.PulseAll(myLock);
      }
    }

    /// <summary>
    /// Runs the queued tasks of the type on this thread, which becomes the main thread, until the
    /// condition holds; false when the timeout passes first.
    /// </summary>
    public bool Pump(Func<bool> condition, TimeSpan timeout, QueuedDebuggerTaskType type = QueuedDebuggerTaskType.All)
    {
      // An infinite timeout gives DateTime.MaxValue, so the time left never reaches zero; a
      // timeout of 2 s gives now plus 2 s.
      var deadline = timeout == Timeout.InfiniteTimeSpan ? DateTime.MaxValue : DateTime.UtcNow + timeout;
      // Saved and restored in finally, so a Pump nested inside a running task hands the role back
      // to the outer pump when it ends.
      var previousMainThread = myMainThread;
      myMainThread = Thread.CurrentThread;
      try
      {
        // Checked before each task, so a condition that already holds returns true without running
        // anything.
        while (!condition())
        {
          Action action = null;
          lock (myLock)
          {
            for (var node = myQueue.First; node != null; node = node.Next)
            {
              // Types are flags: a task is taken when its type shares a bit with the mask.
              if ((node.Value.Type & type) == 0) continue;
              action = node.Value.Action;
              myQueue.Remove(node);
              break;
            }

            if (action == null)
            {
              var left = deadline - DateTime.UtcNow;
              if (left <= TimeSpan.Zero) return false;
              // Waits at most 100 ms so the condition is rechecked even when nothing pulses: with
              // 250 ms left it waits 100, with 40 ms left it waits 40.
              Monitor.Wait(myLock, left > TimeSpan.FromMilliseconds(100) ? TimeSpan.FromMilliseconds(100) : left);
              continue;
            }
          }

          // Runs outside the lock, so the task can queue more work or pump again without blocking
          // other threads.
          Run(action);
        }

        return true;
      }
      finally
      {
        myMainThread = previousMainThread;
      }
    }

    public bool Pump(Func<bool> condition) => Pump(condition, Timeout.InfiniteTimeSpan);

    /// <summary>Runs the queued runtime events now; true when there were none to run.</summary>
    public bool MakeRunTimeQueueEmpty()
    {
      var wasEmpty = true;
      // Pumps only runtime events until none is queued; wasEmpty turns false the first time one is
      // seen, and with none queued this returns true at once.
      Pump(() =>
      {
        lock (myLock)
        {
          foreach (var task in myQueue)
            if (task.Type == QueuedDebuggerTaskType.RuntimeEvent)
            {
              wasEmpty = false;
              return false;
            }

          return true;
        }
      }, Timeout.InfiniteTimeSpan, QueuedDebuggerTaskType.RuntimeEvent);
      return wasEmpty;
    }

    public void AssertMainThread()
    {
      if (!IsMainThread())
        throw new InvalidOperationException("The operation must run on the debugger's main thread");
    }

    public bool IsMainThread() => myMainThread == Thread.CurrentThread;

    public void InvokeOrQueue(string description, Action action, QueuedDebuggerTaskType type)
    {
      if (IsMainThread())
        Run(action);
      else
        Queue(type, description, action);
    }

    /// <summary>
    /// Lets a pump recheck its condition now instead of after up to 100 ms.
    /// </summary>
    public void ForcePumperThreadCheckCondition()
    {
      lock (myLock)
        Monitor.PulseAll(myLock);
    }

    private void Run(Action action)
    {
      try
      {
        // Exceptions are logged and not rethrown, so one failing task does not end the pump.
        action();
      }
      catch (Exception e)
      {
        myLogger.Error(e, "A queued task failed");
      }
    }
  }
}
