/*
 * Reads event sets from the Mono soft debugger virtual machine and hands each one to a specialized
 * processor on the main thread. RegisterEventsProcessing handles the VM start set on the main
 * thread, then starts a long-running background loop that blocks for each next set and queues its
 * handling back to the main thread. Break events for a thread other than the current one are
 * parked in a locked list; DequeueEventsForFirstThread later drains that list, and
 * RemoveQueuedBreakEvents drops entries from it. Before the first stop, reading can drop stop sets
 * that are followed by further events and switch into a suspend-breaker mode. When the loop ends,
 * a target exited event is queued.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.Diagnostics.StringInterpolation;
using JetBrains.Lifetimes;
using JetBrains.Threading;
using JetBrains.Util;
using JetBrains.Util.Logging;
using Mono.Debugger.Soft;
using Mono.Debugging.Autofac;
using Mono.Debugging.Backend.Threads;
using Mono.Debugging.Client;
using Mono.Debugging.Client.Events;
using Mono.Debugging.Client.Threads;
using Mono.Debugging.Soft.Threads;
using Mono.Debugging.Soft.Utils;
using Threading;
using Event = Mono.Debugger.Soft.Event;

namespace Mono.Debugging.Soft.RuntimeEvents
{
  [DebuggerSessionComponent(typeof(SoftDebuggerType))]
  public class SoftRuntimeEventsManager : IRuntimeEventsManager
  {
    private static readonly ILogger ourLogger = Logger.GetLogger<SoftRuntimeEventsManager>();

    [Injected] public SoftDebuggerSession Session { get; protected internal set; }
    [Injected] public IQueuedTasks QueuedTasks { get; protected internal set; }
    [Injected] public Lifetime Lifetime { get; protected internal set; }
    [Injected] public SoftThreadsManager ThreadsManager { get; protected internal set; }

    [Injected] public SoftAppDomainEventsProcessor AppDomainEventsProcessor { get; protected internal set; }
    [Injected] public SoftAssemblyEventsProcessor AssemblyEventsProcessor { get; protected internal set; }
    [Injected] public SoftThreadEventsProcessor ThreadEventsProcessor { get; protected internal set; }
    [Injected] public SoftUserLogEventsProcessor UserLogEventsProcessor { get; protected internal set; }
    [Injected] public SoftBreakEventsProcessor BreakEventsProcessor { get; protected internal set; }

    public ISignal<Unit> ProcessStarted { get; } = new Signal<Unit>();
    public ISignal<TypeMirror> TypeLoaded { get; } = new Signal<TypeMirror>();

    /// <summary>
    /// The first set is read and handled inside the main-thread task, before the background loop
    /// starts. This makes the VM start event the first one processed, and it blocks the main thread
    /// until that set arrives.
    /// </summary>
    public void RegisterEventsProcessing()
    {
      QueuedTasks.QueueRuntimeEventToMainThread("Sdb vm start event", () =>
      {
        HandleEventSet(Session.VirtualMachine.GetNextEventSet());
        // move event handling to background thread to process immediately without thread queue
        Task.Factory.StartNew(
          EventHandler,
          TaskCreationOptions.LongRunning).NoAwait();
      });
    }

    /// <summary>
    /// Set on the main thread when a queued set finds that the reader has already pulled a newer
    /// set before the first stop. While it is set, GetNextEventSet probes for trailing events after
    /// each stop event.
    /// </summary>
    private bool myIsInconsistentProtocolState;
    /// <summary>
    /// Becomes true once GetNextEventSet accepts a stop set. After that, neither the inconsistency
    /// check nor the pre-stop skipping runs again.
    /// </summary>
    private bool myIsFirstStopEventReceived;
    /// <summary>
    /// Volatile because SetEternalSuspendBreakerModeEnabled can write it from outside the reader
    /// loop, which reads it on every pass.
    /// </summary>
    private volatile bool myEternalSuspendBreakerModeEnabled;

    /// <summary>
    /// Runs on the background task. The loop ends on VM disconnect or death, on cancellation or any
    /// read error, or when a queued handler terminates the nested lifetime after a connection
    /// failure or session exit.
    /// </summary>
    void EventHandler()
    {
      int? exitCode = null;
      var eventHandlerLifetimeDef = Lifetime.CreateNested();
      var lifetime = eventHandlerLifetimeDef.Lifetime;
      // Captured by reference in the queued closures. A task compares its own stamp with the live
      // value: set 3 handled while the counter already reads 4 means another set arrived first.
      int timestamp = 0;
      while (lifetime.IsAlive)
      {
        try
        {
          var es = GetNextEventSet(lifetime);

          var type = es[0].EventType;
          int localTimestamp = ++timestamp;
          if (type is EventType.VMDisconnect or EventType.VMDeath)
          {
            // The exit code is read only from protocol 2.27 on; otherwise exitCode stays null and
            // 0 is reported.
            if (type == EventType.VMDeath && Session.VirtualMachine.Version.AtLeast(2, 27))
              exitCode = ((VMDeathEvent)es[0]).ExitCode;

            break;
          }

          // Event types are joined only when trace logging is on; otherwise only the count goes
          // into the task description.
          var methodInvocationDebug = ourLogger.IsTraceEnabled()
            ? "Soft debugger events: " + StringUtil.Join(es.Events.Select(x => x.EventType.ToString()), ", ")
            : $"Soft debugger events({es.Events.Length})";

          QueuedTasks.QueueRuntimeEventToMainThread(methodInvocationDebug, () =>
          {
            // Before the first stop, a newer set already read means events kept arriving during
            // this one. The flag makes GetNextEventSet start probing after stop events.
            if (!myIsFirstStopEventReceived
                && !myIsInconsistentProtocolState
                && localTimestamp != Volatile.Read(ref timestamp))
            {
              myIsInconsistentProtocolState = true;
              ourLogger.Info("Set myIsInconsistentProtocolState true");
            }

            QueuedTasks.AssertMainThread();
            try
            {
              HandleEventSet(es);
            }
            catch (Exception e)
            {
              // Ending the handler lifetime makes the reading loop stop at its next check.
              if (Session.HasExited)
                eventHandlerLifetimeDef.Terminate();

              if (!Session.HandleException(e))
                Session.OnDebuggerOutput(true, e.ToString());

              // Connection-level failures also stop the loop; other exceptions are only reported.
              if (e is VMDisconnectedException or IOException or SocketException)
                eventHandlerLifetimeDef.Terminate();
            }
          });
        }
        catch (Exception e) when (e.IsOperationCanceled())
        {
          ourLogger.Trace("VirtualMachine.GetNextEventSet() was cancelled by cancellation token");
          break;
        }
        catch (Exception e)
        {
          ourLogger.Error(e, "Unexpected exception while dequeuing event thread");
          break;
        }
      }

      // Ends the lifetime on every exit path, including the break on VM death or disconnect.
      eventHandlerLifetimeDef.Terminate();
      try
      {
        // Close the connection even if meanwhile the process has been killed.
        if (Session.VirtualMachine.Process != null)
          Session.VirtualMachine.Process.WaitForExit(1);
      }
      catch (SystemException)
      {
        // Ignore.
      }

      // Always queued after the loop ends, with exit code 0 when no VM death code was read.
      QueuedTasks.QueueRuntimeEventToMainThread($"Soft debugger event: {TargetEventType.TargetExited}",
        () => Session.OnTargetEvent(new TargetExitedEventArgs(exitCode ?? 0)));
    }

    /// <summary>
    /// In normal mode it waits with no timeout. In suspend-breaker mode it waits at most 1000 ms
    /// per try, and after each silent interval it resumes all threads and waits again. The mode
    /// ends when a resume fails or a stop event arrives.
    /// </summary>
    private EventSet GetNextEventSet(Lifetime lifetime)
    {
      EventSet e;
      while (true)
      {
        if (myEternalSuspendBreakerModeEnabled)
        {
          ourLogger.Trace("SuspendBreaker. Wait for next event");
          // Method higher can cast timeout and cancel() callbacks.
          // So should do delay on high level. But it's relatively low effort 
          e = Session.VirtualMachine.GetNextEventSet(1000, lifetime);
          if (e == null)
          {
            // resume in any case after timeout
            try // since process can be terminated while we are computing here
            {
              ourLogger.Verbose("Next event was not received for 1000 ms. Force Resume and wait next event");
              // If the VM is not suspended or resuming throws, the mode is switched off and the
              // next wait has no timeout.
              ThreadsManager.ContinueAllThreadsWithTimeStamp();
            }
            catch (VMNotSuspendedException)
            {
              ourLogger.Verbose("VMNotSuspendedException. Disable suspend breaker mode");
              myEternalSuspendBreakerModeEnabled = false;
              // We want to read next and until it won't be timeout exception
            }
            catch (Exception exception)
            {
              myEternalSuspendBreakerModeEnabled = false;
              ourLogger.Error(exception, "Expected exception. Disable suspend breaker mode");
              // log and read next, likely we will get a disconnect here
            }

            continue;
          }
          else
          {
            var firstEventType = e[0].EventType;
            ourLogger.Trace($"SuspendBreaker. Next event received: {firstEventType}");
            if (IsStopEvent(firstEventType))
            {
              ourLogger.Info("Stop event was received. Disable suspend break mode");
              myEternalSuspendBreakerModeEnabled = false;
            }
          }
        }
        else
        {
          e = Session.VirtualMachine.GetNextEventSet(-1, lifetime);
        }

        break;
      }

      // Before the first stop, non-stop sets are returned unchanged. A stop set is accepted unless
      // the inconsistent flag is set. With the flag set, it waits 300 ms; if another set comes,
      // the stop set is dropped, suspend-breaker mode is enabled and the new set is examined.
      // Example: Breakpoint then AssemblyLoad within 300 ms returns AssemblyLoad; silence keeps
      // the Breakpoint.
      if (!myIsFirstStopEventReceived) // or break event
      {
        // try to get and skip events till breakpoint, during short timeout to prevent long waiting for next stop event if it doesn't exist
        while (true)
        {
          // handle event to understand what it is but not handle
          var type = e[0].EventType;
          if (IsStopEvent(type))
          {
            if (myIsInconsistentProtocolState)
            {
              ourLogger.Verbose($"Received stop event {type}. Try to get next event for 300 ms");
              var next = Session.VirtualMachine.GetNextEventSet(300, lifetime);
              if (next == null)
              {
                ourLogger.Info("Next event was not received for 300 ms.");
                break;
              }
              ourLogger.Verbose($"Received unexpected event {next[0].EventType} after stopping on {type} event.  Skip");
              e = next;
              if (!myEternalSuspendBreakerModeEnabled)
              {
                ourLogger.Verbose("Enabled suspend breaker mode");
                myEternalSuspendBreakerModeEnabled = true;
              }
            }
            else
            {
              break;
            }
          }
          else
          {
            return e;
          }
        }

        ourLogger.Info("First stop event received");
        myIsFirstStopEventReceived = true;
      }

      return e;
    }

    /// <summary>
    /// These four types count as stops both for first-stop detection and for leaving
    /// suspend-breaker mode.
    /// </summary>
    private static bool IsStopEvent(EventType type)
      => type == EventType.Breakpoint
         || type == EventType.Exception
         || type == EventType.Step
         || type == EventType.UserBreak;

    /// <summary>
    /// Dispatches on the first event of the set only; any other events are just logged. Break-type
    /// events and a type load that asks to skip resuming return early. Every other path ends in
    /// PumpThreads.
    /// </summary>
    private void HandleEventSet(EventSet es)
    {
      // See https://github.com/mono/mono/blob/master/mono/mini/debugger-remote-protocol.txt
      // for details about the wire protocol.

      var e = es[0];
      var type = e.EventType;
      ourLogger.Trace("Received runtime event: {0}", type);
      // Multi-event sets are logged at several levels before dispatch; no event beyond the first
      // is processed.
      if (es.Events.Length > 1)
      {
        // EventSet = [VMStart]* | [BreakEvent] | ([StepEvent] [MethodEntry|MethodExit|UsercodeEntry]) | [AssemblyLoad]* | ...
        if (es.Events.Any(x => x.EventType != type))
        {
          string types = StringUtil.Join(es.Events.Select(x => x.EventType.ToString()), ", ");
          ourLogger.Error("Received several events with different event types: " + types);
        }

        // Sometimes we can receive break event with step event and method entry event and method invocation will be stopped on breakpoint
        if (es.Events.Any(x => x.EventType != EventType.Breakpoint || x.EventType != EventType.Exception))
        {
          ourLogger.Warn($"Received more than one event, first event type: {type}");
        }

        ourLogger.Trace("Received several break events: " + StringUtil.Join(es.Events.Select(e => $"{e.EventType} for thread {e.Thread.GetDebuggerThread(Session)}"), ", "));
      }

      try
      {
        switch (e)
        {
          case UserBreakEvent:
          case BreakpointEvent:
          case ExceptionEvent:
          case StepEvent:
            ourLogger.Trace($"Received break event {e.EventType} from thread {e.Thread.Id}");
            // When another thread is already current, the break is parked for later rather than
            // replacing the current stop.
            if (ThreadsManager.CurrentThread is not null && e.Thread.Id != ThreadsManager.CurrentThread.Id)
            {
              ourLogger.Trace($"Queued break event {e.EventType} from thread {e.Thread.Id}, " +
                              $"current thread: {ThreadsManager.CurrentThread?.Id}");
              QueueBreakEventSet(e);
            }
            else
            {
              ourLogger.Trace($"Processing break event {e.EventType} from thread {e.Thread.Id}, " +
                              $"current thread: {ThreadsManager.CurrentThread?.Id ?? -1}");
              HandleBreakEventSetAsync(e);
            }
            // Returning here skips the PumpThreads call below for all break-type events.
            return;

          case VMStartEvent:
            AssemblyEventsProcessor.HandleVmStartEvents();
            break;
          case AppDomainCreateEvent appDomainCreateEvent:
            AppDomainEventsProcessor.HandleAppDomainCreateEvents(appDomainCreateEvent);
            break;
          case AppDomainUnloadEvent appDomainUnloadEvent:
            AppDomainEventsProcessor.HandleAppDomainUnloadEvents(appDomainUnloadEvent);
            break;
          case AssemblyLoadEvent assemblyLoadEvent:
            AssemblyEventsProcessor.HandleAssemblyLoadEvents(assemblyLoadEvent);
            break;
          case AssemblyUnloadEvent assemblyUnloadEvent:
            AssemblyEventsProcessor.HandleAssemblyUnloadEvents(assemblyUnloadEvent);
            break;
          case TypeLoadEvent typeLoadEvent:
            // When skipVmResume is set, the early return also skips PumpThreads.
            AssemblyEventsProcessor.HandleTypeLoadEvents(typeLoadEvent, out var skipVmResume);
            // no vmresume after assembly unload event if we are going to resume it after new assembly loading
            if (skipVmResume)
            {
              ourLogger.Trace("Skip vm.resume after type load event");
              return;
            }
            break;
          case ThreadStartEvent threadStartEvent:
            ThreadEventsProcessor.HandleThreadStartEvents(threadStartEvent);
            break;
          case ThreadDeathEvent threadDeathEvent:
            ThreadEventsProcessor.HandleThreadDeathEvents(threadDeathEvent);
            break;
          case UserLogEvent userLogEvent:
            UserLogEventsProcessor.HandleUserLogEvents(userLogEvent);
            break;
          case VMDeathEvent:
            ourLogger.Info("vm Death event received");
            break;
          case VMDisconnectEvent:
            ourLogger.Info("vm Death event received");
            break;
          case CrashEvent crashEvent:
            ourLogger.Warn($"Vm Crash event received.\nDump:\n{crashEvent.Dump}\nHash: {crashEvent.Hash}");
            break;
          default:
            ourLogger.Trace("Ignoring events of type {0}", e.EventType);
            break;
        }
      }
      catch (VMDisconnectedException) when (Session.HasExited)
      {
        ourLogger.Warn("VM Disconnected, but session already exited");
        throw;
      }
      catch (Exception ex)
      {
        ourLogger.Error(ex, "Failed to process event from vm");
      }

      try
      {
        // Runs after every non-break event. VMNotSuspendedException is only traced, not reported.
        ThreadsManager.PumpThreads();
      }
      catch (VMNotSuspendedException ex)
      {
        // Exception is expected here due to race condition in mono debugging implementation
        // See also: https://github.com/mono/mono/issues/15333
        ourLogger.Trace($"vm.Resume() has thrown an exception in HandleEventSet(): {ex.Message}");
      }
    }

    // We need to queue events if any break event is already being processed
    // We will process these events later after completing the processing of current event
    private void QueueBreakEventSet(Event @event)
    {
      lock (myQueuedEvents)
      {
        myQueuedEvents.Add(@event);
      }
    }

    /// <summary>
    /// Records the event's thread as both current and recent before delegating, so later breaks
    /// from other threads get queued. Errors are logged only while the lifetime is alive and the
    /// session has not exited; otherwise they are dropped.
    /// </summary>
    void HandleBreakEventSetAsync(Event @event)
    {
      ThreadMirror thr;
      ThreadsManager.CurrentThread = thr = ThreadsManager.RecentThread = @event.Thread;

      try
      {
        BreakEventsProcessor.HandleBreakEventSet(@event, thr);
      }
      catch (Exception e)
      {
        if (Lifetime.IsAlive && !Session.HasExited)
          ourLogger.Error(e, "Failed to HandleBreakEventSet");
      }
    }

    /// <summary>
    /// Drops queued events whose request is in requests, then resumes all threads once per removed
    /// event; two removed events mean two resume calls. requests is enumerated again for each
    /// queued event.
    /// </summary>
    public void RemoveQueuedBreakEvents([NotNull] IEnumerable<EventRequest> requests)
    {
      int count;
      lock (myQueuedEvents)
      {
        count = myQueuedEvents.RemoveAll(@event => requests.Contains(@event.Request));
      }

      for (var i = 0; i < count; i++)
        ThreadsManager.ContinueAllThreadsWithTimeStamp();
    }

    /// <summary>
    /// Guarded by locking on the list itself, because it is filled from event handling and also
    /// read by the two public methods.
    /// </summary>
    private readonly List<Event> myQueuedEvents = [];

    /// <summary>
    /// The thread of the oldest queued event becomes current. All of that thread's events are
    /// removed under the lock and processed outside it, in queue order. Example: [A:t5, B:t7, C:t5]
    /// handles A and C, and B stays queued.
    /// </summary>
    public void DequeueEventsForFirstThread()
    {
      List<Event> events;
      lock (myQueuedEvents)
      {
        ourLogger.Trace("Dequeuing break events from queue");
        if (myQueuedEvents.IsEmpty())
          return;

        ourLogger.Trace("Queue is not empty");
        ourLogger.Trace($"Updated current thread on dequeuing: {ThreadsManager.CurrentThread?.Id ?? -1}");
        // Select all events for the selected thread id
        ThreadsManager.CurrentThread = (myQueuedEvents[0]).Thread;
        events = myQueuedEvents.Where(@event => @event.Thread.Id == ThreadsManager.CurrentThread?.Id).ToList();
        myQueuedEvents.RemoveRange(events);
      }

      // After the session exits, the removed events are discarded without processing.
      if (Session.HasExited)
        return;

      foreach (var @event in events)
      {
        try
        {
          HandleBreakEventSetAsync(@event);
        }
        catch (Exception ex)
        {
          if (!Session.HandleException(ex))
            Session.OnDebuggerOutput(true, ex.ToString());
          // A connection failure reports the target as exited and abandons the remaining events
          // for this thread.
          if (ex is VMDisconnectedException or IOException or SocketException)
          {
            Session.OnTargetEvent(new TargetEventArgs(TargetEventType.TargetExited));
            return;
          }
        }
      }
    }

    /// <summary>
    /// The reader loop picks up the new value on its next pass through GetNextEventSet.
    /// </summary>
    public void SetEternalSuspendBreakerModeEnabled(bool value)
    {
      myEternalSuspendBreakerModeEnabled = value;
    }
  }
}
