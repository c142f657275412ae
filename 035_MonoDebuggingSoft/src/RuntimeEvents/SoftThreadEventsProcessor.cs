/*
 * Turns thread start and death events from the VM into a debugger output line plus a ThreadStarted
 * or ThreadStopped target event. Each event carries the session's wrapper for the thread mirror.
 */
using Mono.Debugger.Soft;
using Mono.Debugging.Autofac;
using Mono.Debugging.Client;
using Mono.Debugging.Client.Events;
using Mono.Debugging.Client.Threads;
using Mono.Debugging.Soft.Utils;

namespace Mono.Debugging.Soft.RuntimeEvents
{
  [DebuggerSessionComponent(typeof(SoftDebuggerType))]
  public class SoftThreadEventsProcessor
  {
    [Injected] public SoftDebuggerSession Session { get; protected internal set; }

    public void HandleThreadStartEvents(ThreadStartEvent @event)
    {
      var thread = @event.Thread.GetDebuggerThread(Session);

      Session.OnDebuggerOutput(false, $"Thread started: {thread}\n");
      Session.OnTargetEvent(new TargetEventArgs(TargetEventType.ThreadStarted)
      {
        Thread = thread
      });
    }

    /// <summary>
    /// If the thread mirror was already collected, the event is dropped silently below protocol
    /// 2.2. From 2.2 on, the exception is rethrown to the caller.
    /// </summary>
    public void HandleThreadDeathEvents(ThreadDeathEvent @event)
    {
      Mono.Debugging.Backend.Threads.IThread<ThreadMirror> thread;
      string threadString;
      try
      {
        thread = @event.Thread.GetDebuggerThread(Session);
        threadString = thread.ToString();
      }
      catch (ObjectCollectedException)
      {
        if (Session.VirtualMachine.Version.AtLeast(2, 2))
        {
          throw;
        }

        return;
      }

      Session.OnDebuggerOutput(false, "Thread finished: " + threadString + "\n");
      Session.OnTargetEvent(new TargetEventArgs(TargetEventType.ThreadStopped)
      {
        Thread = thread
      });
    }
  }
}
