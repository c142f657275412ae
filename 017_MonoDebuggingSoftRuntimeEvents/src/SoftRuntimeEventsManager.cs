/*
 * Pumps events from the soft debugger's virtual machine and dispatches them on the main thread.
 * RegisterEventsProcessing handles the start event there, then starts a long-running background
 * loop that blocks for each further event set and queues it to the main thread. HandleEventSet
 * routes each set by type to the thread, assembly, app domain, user log and break processors. A
 * break on a thread other than the current one waits in a locked queue until
 * DequeueEventsForFirstThread or RemoveQueuedBreakEvents drains it. Until the first stop event,
 * the loop watches for stop events that arrive out of step and can switch to a suspend breaker
 * mode that force-resumes threads when no event comes within a second. VM death or disconnect ends
 * the loop and raises a target exited event with the exit code.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.Lifetimes;
using JetBrains.Threading;
using JetBrains.Util;
using JetBrains.Util.Logging;
using Mono.Debugger.Soft;
using Mono.Debugging.Autofac;
using Mono.Debugging.Client;
using Mono.Debugging.Client.Events;
using Mono.Debugging.Soft.Threads;

namespace Mono.Debugging.Soft.RuntimeEvents
{
    [DebuggerSessionComponent(typeof (SoftDebuggerType))]
    public class SoftRuntimeEventsManager : IRuntimeEventsManager
    {
        /// <summary>
        /// Wait in milliseconds for each GetNextEventSet call while suspend breaker mode is on;
        /// when it passes with no event, all threads are resumed and the wait repeats.
        /// </summary>
        private const int SuspendBreakerModeThresholdMs = 1000;
        /// <summary>
        /// How long, in milliseconds, to wait for another event after a stop event while the
        /// protocol state is marked inconsistent; if none arrives, that stop is accepted as the
        /// first stop.
        /// </summary>
        private const int NextEventAfterStopThresholdMs = 300;
        private static readonly ILogger ourLogger = Logger.GetLogger<SoftRuntimeEventsManager>();
        /// <summary>
        /// Break events for threads other than the current one, held until dequeued or removed;
        /// every access locks the list itself.
        /// </summary>
        private readonly List<Event> myQueuedEvents = new List<Event>();
        /// <summary>
        /// Set on the main thread when, before the first stop event, a set is handled after a newer
        /// one has already been read; from then on GetNextEventSet checks each stop event for a
        /// trailing event.
        /// </summary>
        private bool myIsInconsistentProtocolState;
        /// <summary>
        /// Once true, GetNextEventSet returns sets unchanged and the queued handlers skip the
        /// inconsistency check.
        /// </summary>
        private bool myIsFirstStopEventReceived;
        /// <summary>
        /// Volatile because the background loop reads it while SetEternalSuspendBreakerModeEnabled
        /// and GetNextEventSet write it.
        /// </summary>
        private volatile bool myEternalSuspendBreakerModeEnabled;

        [Injected]
        public SoftDebuggerSession Session { get; protected internal set; }
        
        [Injected]
        public Threading.IQueuedTasks QueuedTasks { get; protected internal set; }
        
        [Injected]
        public Lifetime Lifetime { get; protected internal set; }
        
        [Injected]
        public SoftThreadsManager ThreadsManager { get; protected internal set; }
        
        [Injected]
        public SoftAppDomainEventsProcessor AppDomainEventsProcessor { get; protected internal set; }
        
        [Injected]
        public SoftAssemblyEventsProcessor AssemblyEventsProcessor { get; protected internal set; }
        
        [Injected]
        public SoftThreadEventsProcessor ThreadEventsProcessor { get; protected internal set; }
        
        [Injected]
        public SoftUserLogEventsProcessor UserLogEventsProcessor { get; protected internal set; }
        
        [Injected]
        public SoftBreakEventsProcessor BreakEventsProcessor { get; protected internal set; }
        
        public ISignal<Unit> ProcessStarted { get; } = new Signal<Unit>();
        
        public ISignal<TypeMirror> TypeLoaded { get; } = new Signal<TypeMirror>();

        /// <summary>
        /// The first event set is read with an infinite timeout on the main thread, and the
        /// background loop starts only after that set is handled, so the start event is processed
        /// before any later event.
        /// </summary>
        public void RegisterEventsProcessing()
        {
            QueuedTasks.QueueRuntimeEventToMainThread("Sdb vm start event", (() =>
            {
                HandleEventSet(Session.VirtualMachine.GetNextEventSet(-1, default(CancellationToken)));
                // LongRunning gives the blocking read loop a dedicated thread instead of a pool
                // thread; the task is not awaited.
                TaskEx.NoAwait(Task.Factory.StartNew(EventHandler, TaskCreationOptions.LongRunning));
            }));
        }
        
        private void EventHandler()
        {
            int? exitCode = null;
            // Terminating this nested lifetime from a queued handler cancels the blocking read,
            // and the cancellation catch below turns that into a loop exit.
            LifetimeDefinition eventHandlerLifetimeDef = Lifetime.CreateNested();
            Lifetime eventHandlerLifetime = eventHandlerLifetimeDef.Lifetime;
            // Counts the event sets read. Each queued handler captures its own count, so a handler
            // that finds the counter moved on knows a newer set was read before it ran. Example:
            // sets 1 and 2 are read before handler 1 runs, so handler 1 sees 1 != 2.
            int timestamp = 0;
            while (true)
            {
                try
                {
                    // if we hangs here, SuspendBreaker will resume all threads after 1000 ms wating
                    var e = GetNextEventSet(eventHandlerLifetime);
                    int localTimestamp = Interlocked.Increment(ref timestamp);
                    EventType type = e[0].EventType;
                    if (type == EventType.VMDeath || type == EventType.VMDisconnect)
                    {
                        // The exit code is read only when the protocol version is at least 2.27;
                        // otherwise exitCode stays null in the exited event.
                        if(type == EventType.VMDeath && this.Session.VirtualMachine.Version.AtLeast(2, 27))
                            exitCode = ((VMDeathEvent) e[0]).ExitCode;
                        break;
                    }
                    // The full list of event types is built only when trace logging is on, because
                    // it only names the task.
                    string taskName = ourLogger.IsTraceEnabled() ? $"Soft debugger events: {e.Events.Select(x => x.EventType.ToString()).Join(", ")}" : $"Soft debugger events({e.Events.Length})";
                    QueuedTasks.QueueRuntimeEventToMainThread(taskName, (() =>
                    {
                        // Checked only before the first stop event, and the flag is set at most
                        // once.
                        if (!myIsFirstStopEventReceived && !myIsInconsistentProtocolState && localTimestamp != Volatile.Read(ref timestamp))
                        {
                            myIsInconsistentProtocolState = true;
                            ourLogger.Info("Set myIsInconsistentProtocolState true");
                        }
                        QueuedTasks.AssertMainThread();
                        try
                        {
                            HandleEventSet(e);
                        }
                        catch (Exception ex)
                        {
                            // Once the session has exited, terminating the lifetime cancels the
                            // background read so the loop ends.
                            if (Session.HasExited)
                                eventHandlerLifetimeDef.Terminate();
                            if (!Session.HandleException(ex))
                                Session.OnDebuggerOutput(true, ex.ToString());
                            // Connection failures also end the loop; other exceptions are reported
                            // and reading goes on.
                            if (ex is VMDisconnectedException || ex is IOException || ex is SocketException)
                                eventHandlerLifetimeDef.Terminate();
                        }
                    }));
                }
                catch (Exception ex) when (ex.IsOperationCanceled())
                {
                    ourLogger.Trace("VirtualMachine.GetNextEventSet() was cancelled by cancellation token");
                    break;
                }
                catch (Exception ex)
                {
                    ourLogger.Error(ex, "Unexpected exception while dequeuing event thread");
                    break;
                }
            }
            // Reached on every loop exit, ending the handler lifetime before the exited event is
            // queued.
            eventHandlerLifetimeDef.Terminate();
            try
            {
                // A short wait for the debuggee process; a SystemException from it is ignored so
                // that the exited event below is still raised.
                this.Session.VirtualMachine.Process?.WaitForExit(1);
            }
            catch (SystemException)
            {
            }
            // TargetExited is raised on the main thread with the VM death exit code, or null.
            this.QueuedTasks.QueueRuntimeEventToMainThread($"Soft debugger event: {TargetEventType.TargetExited}", (() => this.Session.OnTargetEvent(new TargetEventArgs(TargetEventType.TargetExited){ ExitCode = exitCode })));
        }

        /// <summary>
        /// Returns the next event set with two added behaviours. While suspend breaker mode is on,
        /// it waits in one-second slices and force-resumes threads between them. Before the first
        /// stop, when the protocol state is inconsistent, it drops a stop event that is followed
        /// within 300 ms by another event.
        /// </summary>
        private EventSet GetNextEventSet(Lifetime lifetime)
        {
            EventSet eventSet = null;
            
            // The loop ends when an event arrives or when the mode is switched off, by a failed
            // resume or from outside; with no event, the infinite wait below is used.
            while (myEternalSuspendBreakerModeEnabled)
            {
                ourLogger.Trace("SuspendBreaker. Wait for next event");
                eventSet = Session.VirtualMachine.GetNextEventSet(SuspendBreakerModeThresholdMs, lifetime);
                if (eventSet != null)
                    break;
                try
                {
                    ourLogger.Verbose($"Next event was not received for {(object) SuspendBreakerModeThresholdMs} ms. Force Resume and wait next event");

                    // Resume all threads to receive breakpoint event.
                    // Some breakpoints are requested during GetNextEventSet call (now or earlier) since
                    // GetNextEventSet mode has been activated. Whole VM may be in resumed state
                    // and event set may never be received, so we should force resume whole VM state.
                    // If whole process is not in suspended state, event set will be replayed. 
                    // These 'replayed' events become displaced on next GetNextEventSet calls
                    // and RemoveQueuedBreakEvents should contain logic to remove such events.
                    ThreadsManager.ContinueAllThreadsWithTimeStamp();
                }
                catch (VMNotSuspendedException)
                {
                    ourLogger.Verbose("VMNotSuspendedException. Disable suspend breaker mode");
                    myEternalSuspendBreakerModeEnabled = false;
                }
                catch (Exception e)
                {
                    myEternalSuspendBreakerModeEnabled = false;
                    ourLogger.Error(e, "Expected exception. Disable suspend breaker mode");
                }
            }
            
            if (eventSet != null)
            {
                EventType type = eventSet[0].EventType;
                ourLogger.Trace($"SuspendBreaker. Next event received: {type}");
                // A stop event means the VM has stopped at a location, so forced resuming is no
                // longer needed.
                if (IsStopEvent(type))
                {
                    ourLogger.Info("Stop event was received. Disable suspend break mode");
                    myEternalSuspendBreakerModeEnabled = false;
                }
            }
            else
                eventSet = Session.VirtualMachine.GetNextEventSet(-1, lifetime);
            
            // After the first stop, event sets are returned unchanged.
            if (myIsFirstStopEventReceived)
                return eventSet;
            // Example: in the inconsistent state, a Breakpoint set is followed within 300 ms by a
            // ThreadStart set. The breakpoint set is discarded, the ThreadStart set becomes the
            // candidate and suspend breaker mode is switched on. A non-stop candidate is returned;
            // a stop candidate with no follow-up within 300 ms is kept and marks the first stop.
            while (true)
            {
                EventType stopType = eventSet[0].EventType;
                if (!IsStopEvent(stopType))
                    break;
                // In a consistent state, the first stop is accepted at once.
                if (!myIsInconsistentProtocolState)
                {
                    ourLogger.Info("First stop event received");
                    myIsFirstStopEventReceived = true;
                    break;
                }
                // protocol state is inconsistent, maybe resume wasn't called
                ourLogger.Verbose($"Received stop event {stopType}. Try to get next event for {NextEventAfterStopThresholdMs} ms");
                EventSet es = Session.VirtualMachine.GetNextEventSet(NextEventAfterStopThresholdMs, lifetime);
                if (es == null)
                {
                    ourLogger.Info($"Next event was not received for {NextEventAfterStopThresholdMs} ms.");
                    ourLogger.Info("First stop event received");
                    myIsFirstStopEventReceived = true;
                    break;
                }
                ourLogger.Verbose($"Received unexpected event {es[0].EventType} after stopping on {stopType} event.  Skip");
                eventSet = es;
                if (!myEternalSuspendBreakerModeEnabled)
                {
                    ourLogger.Verbose("Enabled suspend breaker mode");
                    myEternalSuspendBreakerModeEnabled = true;
                }
            }
            
            return eventSet;
        }
        
        /// <summary>
        /// HandleEventSet sends the same four types to the break path.
        /// </summary>
        private static bool IsStopEvent(EventType type) => type == EventType.Breakpoint || type == EventType.Exception || type == EventType.Step || type == EventType.UserBreak;

        /// <summary>
        /// Runs on the main thread. Only the first event of a set is dispatched; the others are
        /// only logged. Break events return without pumping threads, which leaves the VM stopped.
        /// Other events fall through to PumpThreads, which is skipped only when a type load asks
        /// for no resume.
        /// </summary>
        private void HandleEventSet(EventSet es)
        {
            Event @event = es[0];
            var eventType = @event.EventType;
            ourLogger.Trace("Received runtime event: {0}", eventType);
            if (es.Events.Length > 1) // several breakpoints were reported within one event
            {
                if (es.Events.Any(x => x.EventType != eventType))
                {
                    string list = es.Events.Select(x => x.EventType.ToString()).Join(", ");
                    ourLogger.Error("Received several events with different event types: " + list);
                }
                if (es.Events.Any(x => x.EventType != EventType.Breakpoint || x.EventType != EventType.Exception))
                    ourLogger.Warn($"Received more than one event, first event type: {eventType}");
                ourLogger.Trace("Received several break events: " + es.Events.Select(e => $"{e.EventType} for thread {Mono.Debugging.Soft.Utils.ThreadMirrorUtil.GetDebuggerThread(e.Thread, Session)}").Join(", "));
            }

            try
            {
                switch (@event)
                {
                    case UserBreakEvent _:
                    case BreakpointEvent _:
                    case ExceptionEvent _:
                    case StepEvent _:
                        ourLogger.Trace($"Received break event {@event.EventType} from thread {@event.Thread.Id}");
                        // A break on another thread is queued rather than switching the current
                        // thread; with no current thread, the event's thread becomes current.
                        if (ThreadsManager.CurrentThread != null && @event.Thread.Id != ThreadsManager.CurrentThread.Id)
                        {
                            // Runtime can stop both on non-current and current thread at same time
                            // In this case Runtime can stop at non-current thread with stack with not-translated stack address
                            ourLogger.Trace($"Queued break event {@event.EventType} from thread {@event.Thread.Id}, current thread: {ThreadsManager.CurrentThread?.Id}");
                            QueueBreakEventSet(@event);
                            return;
                        }
                        
                        ourLogger.Trace($"Processing break event {@event.EventType} from thread {@event.Thread.Id}, current thread: {ThreadsManager.CurrentThread?.Id ?? -1}");
                        HandleBreakEventSetAsync(@event);
                        return;
                    case VMStartEvent _:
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
                    case TypeLoadEvent tle:
                        // The processor decides through noVmResume whether the VM stays suspended;
                        // if so, the resume below is skipped.
                        AssemblyEventsProcessor.HandleTypeLoadEvents(tle, out bool noVmResume);
                        if (noVmResume)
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
                    case VMDeathEvent _:
                        ourLogger.Info("vm Death event received");
                        break;
                    case VMDisconnectEvent _:
                        ourLogger.Info("vm Death event received");
                        break;
                    case CrashEvent crashEvent:
                        ourLogger.Warn($"Vm Crash event received.\nDump:\n{crashEvent.Dump}\nHash: {crashEvent.Hash}");
                        break;
                    default:
                        ourLogger.Trace("Ignoring events of type {0}", @event.EventType);
                        break;
                }
            }
            catch (VMDisconnectedException) when (Session.HasExited)
            {
                // A disconnect after exit is rethrown so that the queued handler in EventHandler
                // can end the loop; any other failure is logged and the VM is still resumed below.
                ourLogger.Warn("VM Disconnected, but session already exited");
                throw;
            }
            catch (Exception ex)
            {
                ourLogger.Error(ex, "Failed to process event from vm");
            }
            try
            {
                // Resumes the VM after a non-break event; a VMNotSuspendedException means it was
                // already running and is only traced.
                ThreadsManager.PumpThreads();
            }
            catch (VMNotSuspendedException ex)
            {
                ourLogger.Trace("vm.Resume() has thrown an exception in HandleEventSet(): " + ex.Message);
            }
        }

        private void QueueBreakEventSet(Event @event)
        {
            lock (myQueuedEvents)
                myQueuedEvents.Add(@event);
        }

        private void HandleBreakEventSetAsync(Event @event)
        {
            // The event's thread becomes both current and recent before the break processor runs;
            // failures are logged only while the session is alive.
            var thread = ThreadsManager.CurrentThread = ThreadsManager.RecentThread = @event.Thread;
            try
            {
                BreakEventsProcessor.HandleBreakEventSet(@event, thread);
            }
            catch (Exception ex)
            {
                if (Lifetime.IsAlive && !Session.HasExited)
                    ourLogger.Error(ex, "Failed to HandleBreakEventSet");
            }
        }
        
        /// <summary>
        /// Drops queued break events raised by any of the given requests and resumes all threads
        /// once for each dropped event; for example, two removed events give two
        /// ContinueAllThreadsWithTimeStamp calls.
        /// </summary>
        public void RemoveQueuedBreakEvents(IEnumerable<EventRequest> requests)
        {
            int count;
            lock (myQueuedEvents)
                count = myQueuedEvents.RemoveAll(@event => requests.Contains(@event.Request));
            for (int i = 0; i < count; i++)
                ThreadsManager.ContinueAllThreadsWithTimeStamp();
        }

        /// <summary>
        /// Makes the thread of the oldest queued event current, then handles every queued event for
        /// that thread in queue order; events for other threads stay queued. An empty queue does
        /// nothing; after exit the events are removed but not handled.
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
                
                ThreadsManager.CurrentThread = myQueuedEvents[0].Thread;
                // dequeue all breakpoints for same thread
                events = myQueuedEvents.Where(@event => @event.Thread.Id == ThreadsManager.CurrentThread?.Id).ToList();
                myQueuedEvents.RemoveRange(events);
            }
            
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
                    // Connection failures raise TargetExited directly and skip the remaining
                    // events.
                    if (ex is VMDisconnectedException || ex is IOException || ex is SocketException)
                    {
                        Session.OnTargetEvent(new TargetEventArgs(TargetEventType.TargetExited));
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Switches suspend breaker mode on or off; the background loop picks up the change on its
        /// next check.
        /// </summary>
        public void SetEternalSuspendBreakerModeEnabled(bool value)
        {
            myEternalSuspendBreakerModeEnabled = value;
        }
    }
}
