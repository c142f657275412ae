using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.Debugger.CorApi.ComInterop;
using JetBrains.Debugger.CorApi.ComInterop.Eventing;
using Mono.Debugging.Autofac;
using Mono.Debugging.Client;
using Mono.Debugging.Client.Events;
using Mono.Debugging.Win32.Steppers;
using Mono.Debugging.Win32.Threads;

namespace Mono.Debugging.Win32.RuntimeEventProcessing
{
  /// <summary>
  /// The callbacks of the debugging API as the session's signals: the host's callback object hands
  /// each event in; the session's components advise the ones they handle. A breakpoint hit goes to
  /// the components that set breakpoints of their own, then to the user's break events.
  /// </summary>
  [DebuggerSessionComponent(typeof(CorDebuggerType))]
  public class CorRuntimeEventProcessor : IRuntimeEventsManager
  {
    private readonly CorDebuggerSession mySession;

    public CorRuntimeEventProcessor([NotNull] CorDebuggerSession session) => mySession = session;

    [NotNull] public ISignal<Unit> ProcessStarted { get; } = new Signal<Unit>();

    [NotNull] public ISignal<ICorDebugModule> OnModuleLoaded { get; } = new Signal<ICorDebugModule>();

    [NotNull] public ISignal<FrameIPChangeArg> OnFrameIPChanged { get; } = new Signal<FrameIPChangeArg>();

    [NotNull] public ISignal<CorExceptionUnwind2EventArgs> OnExceptionUnwind2 { get; } = new Signal<CorExceptionUnwind2EventArgs>();

    [NotNull] public ISignal<CorFunctionRemapCompleteEventArgs> OnFunctionRemapCompleteCalled { get; } = new Signal<CorFunctionRemapCompleteEventArgs>();

    /// <summary>The debuggee's process was created (or attached to).</summary>
    public void CreateProcess([NotNull] ICorDebugProcess process)
    {
      mySession.Attach(process);
      ProcessStarted.Fire(Unit.Instance);
    }

    /// <summary>A module was loaded: it is added to its app domain, and the break events bind in it.</summary>
    public void LoadModule([NotNull] ICorDebugModule module)
    {
      mySession.AppDomainsManager.GetOrCreateModuleInfo(module);
      mySession.BreakpointsManager.BindBreakEventsForModule(module, _ => true);
      OnModuleLoaded.Fire(module);
    }

    public void UnloadModule([NotNull] ICorDebugModule module)
    {
      mySession.BreakpointsManager.OnModuleUnloaded(module);
      mySession.AppDomainsManager.RemoveModuleInfo(module);
    }

    /// <summary>
    /// A runtime breakpoint was hit; whether the debuggee goes on. The early handlers are asked first,
    /// then the breakpoint handlers, then the user's break events decide.
    /// </summary>
    public bool Breakpoint([NotNull] ICorDebugThread corDebugThread, [NotNull] ICorDebugBreakpoint breakpoint)
    {
      var thread = CorThread.Create(corDebugThread);
      foreach (var handler in mySession.GetComponent<IEnumerable<IEarlyBreakpointHandler>>())
        if (handler.TryHandleBreakpoint(thread, breakpoint))
          return true;
      foreach (var handler in mySession.GetComponent<IEnumerable<IBreakpointHandler>>())
      {
        var result = handler.TryHandleBreakpoint(thread, breakpoint);
        if (result != HandleBreakpointResult.NotApplicable)
          return result == HandleBreakpointResult.ContinueExecution;
      }

      if (mySession.BreakpointsManager.ShouldContinueOnBreakpoint(corDebugThread, breakpoint))
        return true;
      mySession.ResetTimeStampHandlesAndThreads();
      var debuggerThread = mySession.ThreadsManager.GetThread(thread);
      mySession.ThreadsManager.SetActiveThread(debuggerThread);
      mySession.OnTargetEvent(new TargetEventArgs(TargetEventType.TargetStopped) { Process = mySession.GetProcessInfo(), Thread = debuggerThread });
      return false;
    }

    /// <summary>An exception was thrown, caught or left unhandled: the exception events processor decides whether the debuggee stops.</summary>
    public void Exception2([NotNull] CorException2EventArgs args) => mySession.CorExceptionEventsProcessor.OnException2(args);

    public void ExceptionUnwind2([NotNull] CorExceptionUnwind2EventArgs args) => OnExceptionUnwind2.Fire(args);

    public void FunctionRemapComplete([NotNull] CorFunctionRemapCompleteEventArgs args) => OnFunctionRemapCompleteCalled.Fire(args);

    /// <summary>A step of the thread completed; whether the debuggee stays stopped.</summary>
    public bool StepComplete([NotNull] ICorDebugThread corDebugThread, [NotNull] ICorDebugStepper stepper, CorDebugStepReason reason) =>
      mySession.Stepper.StepComplete(corDebugThread, stepper, reason);

    /// <summary>
    /// An evaluation of the thread completed; whether the debuggee goes on (not when it was one of the
    /// session's). The host calls it as the runtime calls back, even while another event's handling
    /// waits for this evaluation (a breakpoint handler that evaluates).
    /// </summary>
    public bool EvalComplete([NotNull] ICorDebugThread corDebugThread, [NotNull] ICorDebugEval eval) => !mySession.OnEvalCompleted(eval, false);

    /// <summary>An evaluation of the thread ended with an exception thrown; whether the debuggee goes on.</summary>
    public bool EvalException([NotNull] ICorDebugThread corDebugThread, [NotNull] ICorDebugEval eval) => !mySession.OnEvalCompleted(eval, true);

    public void FrameIPChanged([NotNull] FrameIPChangeArg args) => OnFrameIPChanged.Fire(args);
  }
}
