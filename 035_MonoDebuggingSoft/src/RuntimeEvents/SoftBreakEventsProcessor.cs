/*
 * Decides, for each stop event that the virtual machine reports on a thread, whether the debuggee
 * stops there or runs on. A breakpoint is checked through BreakEventsUtil. A step event is decided
 * by the stepper. An exception is decided by its catchpoint or, when it has none, by the
 * unhandled-exception handlers. Any other event always stops. Stopping makes the thread the active
 * one and raises the session's target event, with args that say why it stopped.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Util;
using Mono.Debugger.Soft;
using Mono.Debugging.Autofac;
using Mono.Debugging.Client;
using Mono.Debugging.Client.Breakpoints;
using Mono.Debugging.Soft.Exceptions;
using Mono.Debugging.Soft.Steppers;
using Mono.Debugging.Soft.Utils;

namespace Mono.Debugging.Soft.RuntimeEvents
{
  /// <summary>
  /// Decides on each stop event of the virtual machine (a breakpoint hit, a step's end, a thrown
  /// exception, a user break) whether the debuggee stops there, which the session then tells, or
  /// goes on.
  /// </summary>
  [DebuggerSessionComponent(typeof(SoftDebuggerType))]
  public class SoftBreakEventsProcessor
  {
    [Injected] public SoftDebuggerSession Session { get; protected internal set; }
    [Injected] public ILogger Logger { get; protected internal set; }
    [Injected] public SoftStepper Stepper { get; protected internal set; }
    [Injected] public IEnumerable<ISoftDebuggerUnhandledExceptionHandler> UnhandledExceptionHandlers { get; protected internal set; }

    public void HandleBreakEventSet([NotNull] Event @event, [NotNull] ThreadMirror thread)
    {
      var debuggerThread = thread.GetDebuggerThread(Session);
      switch (@event)
      {
        case BreakpointEvent breakpointEvent:
          var info = Session.BreakpointsManager.GetBreakEventInfo(breakpointEvent.Request);
          // Stops only for a registered Breakpoint whose check says not to continue; an unknown
          // request or another kind of break event runs on.
          if (info?.BreakEvent is Breakpoint breakpoint && !BreakEventsUtil.ShouldContinueOnBreakpoint(breakpoint, debuggerThread, info, Session, Logger))
            Stop(thread, new TargetEventArgs(TargetEventType.TargetStopped));
          else
            Session.Continue();
          break;
        case StepEvent stepEvent:
          // The stepper decides whether the step has finished; when it has not, the debuggee runs
          // on.
          if (Stepper.OnStepEvent(stepEvent))
            Stop(thread, new StepCompletedTargetEventArgs());
          else
            Session.Continue();
          break;
        case ExceptionEvent exceptionEvent:
          var exceptionAssembly = thread.GetFrames().FirstOrDefault()?.Method.DeclaringType.Assembly;
          // With no assembly filters, every exception counts as user code. With filters, only an
          // exception whose top frame's assembly is among them counts, and a thread with no frames
          // counts as not user code.
          var userCode = Session.AssemblyFilters == null || exceptionAssembly != null && Session.AssemblyFilters.Any(x => x.Id == exceptionAssembly.Id);
          // When the request has a catchpoint, the catchpoint decides. Without one, a single
          // unhandled-exception handler asking to continue is enough for the debuggee to run on;
          // otherwise it stops as unhandled.
          if (Session.BreakpointsManager.GetBreakEvent(exceptionEvent.Request) is Catchpoint catchpoint)
          {
            if (!BreakEventsUtil.ShouldContinueOnCatchpoint(catchpoint, userCode, Logger, Session, debuggerThread.CallStack.TopFrame, exceptionEvent.Exception))
              Stop(thread, new HandledExceptionTargetEventArgs(false, userCode, catchpoint.ExceptionName));
            else
              Session.Continue();
          }
          else if (UnhandledExceptionHandlers.Any(x => x.ShouldContinueOnException(exceptionEvent.Exception)))
            Session.Continue();
          else
            Stop(thread, new UnhandledExceptionTargetEventArgs(userCode));
          break;
        // Any event of another type stops with a plain stopped event.
        default:
          Stop(thread, new TargetEventArgs(TargetEventType.TargetStopped));
          break;
      }
    }

    private void Stop([NotNull] ThreadMirror thread, [NotNull] TargetEventArgs args)
    {
      var debuggerThread = thread.GetDebuggerThread(Session);
      Session.ThreadsManager.SetActiveThread(debuggerThread);
      args.Thread = debuggerThread;
      Session.OnTargetEvent(args);
    }
  }
}
