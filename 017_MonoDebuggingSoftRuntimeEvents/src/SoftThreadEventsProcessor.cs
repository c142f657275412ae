/*
 * Turns thread start and death events from the VM into debugger output lines and ThreadStarted or
 * ThreadStopped target events, mapping each runtime thread to the session's debugger thread first.
 */
using Mono.Debugger.Soft;
using Mono.Debugging.Autofac;
using Mono.Debugging.Backend.Threads;
using Mono.Debugging.Client;
using Mono.Debugging.Client.Events;
using Mono.Debugging.Client.Threads;
using Mono.Debugging.Soft.Utils;

namespace Mono.Debugging.Soft.RuntimeEvents
{
  [DebuggerSessionComponent(typeof (SoftDebuggerType))]
  public class SoftThreadEventsProcessor
  {
    [Injected]
    public SoftDebuggerSession Session { get; protected internal set; }

    public void HandleThreadStartEvents(ThreadStartEvent @event)
    {
      IThread<ThreadMirror> debuggerThread = ThreadMirrorUtil.GetDebuggerThread(@event.Thread, this.Session);
      this.Session.OnDebuggerOutput(false, string.Format("Thread started: {0}\n", (object) debuggerThread));
      this.Session.OnTargetEvent(new TargetEventArgs(TargetEventType.ThreadStarted) { Thread = (IThread) debuggerThread });
    }

    public void HandleThreadDeathEvents(ThreadDeathEvent @event)
    {
      IThread<ThreadMirror> debuggerThread;
      string str;
      try
      {
        debuggerThread = ThreadMirrorUtil.GetDebuggerThread(@event.Thread, this.Session);
        str = debuggerThread.ToString();
      }
      catch (ObjectCollectedException)
      {
        // If the thread object is already collected, protocol versions below 2.2 drop the death
        // event without output; from 2.2 on, the exception reaches HandleEventSet, which logs it.
        if (!this.Session.VirtualMachine.Version.AtLeast(2, 2))
          return;
        throw;
      }
      this.Session.OnDebuggerOutput(false, "Thread finished: " + str + "\n");
      this.Session.OnTargetEvent(new TargetEventArgs(TargetEventType.ThreadStopped) { Thread = (IThread) debuggerThread });
    }
  }
}
