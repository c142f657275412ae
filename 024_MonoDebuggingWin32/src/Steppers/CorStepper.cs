using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Debugger.CorApi.ComInterop;
using Mono.Debugging.Autofac;
using Mono.Debugging.Client;
using Mono.Debugging.Client.Steppers;
using Mono.Debugging.Win32.Steppers.Impl;
using Mono.Debugging.Win32.Threads;

namespace Mono.Debugging.Win32.Steppers
{
  /// <summary>
  /// The steppers of the debuggee's threads: each thread steps through a stepper of its own. A step the user asks
  /// for is told to the step listeners and armed by the first additional stepper that takes it (else a plain step);
  /// when the runtime says it completed, the step handlers, highest priority first, decide whether to stop there.
  /// </summary>
  [DebuggerSessionComponent(typeof(CorDebuggerType))]
  public class CorStepper
  {
    private readonly object myLock = new();
    private readonly List<ICorDebugStepper> mySteppers = new();
    private readonly ConcurrentDictionary<long, ThreadSteppingState> mySteppingStates = new();

    public CorStepper([NotNull] CorDebuggerSession session) => Session = session;

    [NotNull] public CorDebuggerSession Session { get; }

    [Injected] public IEnumerable<IStepListener<ICorThread, CorStepContext>> Listeners { get; protected internal set; }

    [Injected] public IEnumerable<IAdditionalStepper<ICorThread, CorStepContext>> AdditionalSteppers { get; protected internal set; }

    [Injected] public IEnumerable<IStepHandler<ICorThread, CorAfterStepState, CorStepContext>> Handlers { get; protected internal set; }

    [Injected] public SmartStepIntoChoices SmartStepIntoChoices { get; protected internal set; }

    /// <summary>A new stepper of the thread, kept until the steppers are deactivated.</summary>
    [NotNull]
    public ICorDebugStepper GetTempStepper([NotNull] ICorDebugThread thread)
    {
      var stepper = thread.CreateStepper();
      lock (myLock)
        mySteppers.Add(stepper);
      return stepper;
    }

    /// <summary>Ends every step in progress (the debuggee stopped for another reason).</summary>
    public void DeactivateAll()
    {
      List<ICorDebugStepper> steppers;
      lock (myLock)
      {
        steppers = new List<ICorDebugStepper>(mySteppers);
        mySteppers.Clear();
      }
      foreach (var stepper in steppers)
        if (stepper.IsActive(out var active) >= 0 && active)
          stepper.Deactivate();
    }

    public void StepInto([NotNull] ICorThread thread) => Step(thread, isInto: true, isOut: false);

    public void StepOver([NotNull] ICorThread thread) => Step(thread, isInto: false, isOut: false);

    public void StepOut([NotNull] ICorThread thread) => Step(thread, isInto: false, isOut: true);

    /// <summary>Steps into the call of the line the host chose: it steps into until the smart step-into handler finds that call entered.</summary>
    public void SmartStepInto([NotNull] ICorThread thread, [NotNull] SmartStepIntoInfo info)
    {
      SmartStepIntoChoices.Choose(thread.ThreadId, info);
      Step(thread, isInto: true, isOut: false, info);
    }

    private void Step([NotNull] ICorThread thread, bool isInto, bool isOut, [CanBeNull] SmartStepIntoInfo smartStepInto = null)
    {
      var context = CorStepContext.CreateStepContext(Session, thread, GetTempStepper(thread.CorDebugThread));
      foreach (var listener in Listeners)
        if (smartStepInto != null) listener.BeforeSmartStepInto(smartStepInto);
        else if (isOut) listener.BeforeStepOut(context);
        else if (isInto) listener.BeforeStepInto(context);
        else listener.BeforeStepOver(context);

      var initial = context.SequencePointRange is { } range
        ? new SequencePointState(context.MethodToken, range, Session.ThreadsManager.GetThreadById(thread.ThreadId)?.CallStack.FrameCount ?? 0)
        : null;
      mySteppingStates[thread.ThreadId] = new ThreadSteppingState(initial, isInto);

      if (AdditionalSteppers.Any(x => isOut ? x.TryStepOut(context) : isInto ? x.TryStepInto(context) : x.TryStepOver(context)))
        return;
      (isOut ? context.Stepper.StepOut() : context.Stepper.Step(isInto)).AssertSucceeded("Step");
      Session.ThreadsManager.ContinueWithTimeStamp();
    }

    /// <summary>
    /// The runtime's step-complete event of the thread: whether the debuggee stops there (the step handlers may go
    /// on stepping or let it run instead).
    /// </summary>
    public bool StepComplete([NotNull] ICorDebugThread corDebugThread, [NotNull] ICorDebugStepper stepper, CorDebugStepReason reason)
    {
      var thread = Session.ThreadsManager.GetThreadById(corDebugThread.GetThreadId());
      if (thread == null)
        return true;
      var state = CorAfterStepState.CreateState(Session, thread.Thread, stepper, reason);
      mySteppingStates.TryGetValue(thread.Id, out var initial);
      foreach (var handler in Handlers.OrderByDescending(x => x.Priority))
      {
        var result = handler.TryStepComplete(state, initial);
        if (result == StepHandleResult.ContinueBreaking)
          continue;
        if (result == StepHandleResult.StepRangeInto && state.SequencePointRange is { } range)
          stepper.StepRange(true, new[] { range.ToCorStepRange() });
        else if (result is StepHandleResult.StepOut)
          stepper.StepOut().AssertSucceeded("StepOut");
        else if (result is StepHandleResult.StepInto or StepHandleResult.StepOver or StepHandleResult.StepRangeInto)
          stepper.Step(result != StepHandleResult.StepOver).AssertSucceeded("Step");
        Session.ThreadsManager.ContinueWithTimeStamp();
        return false;
      }

      mySteppingStates.TryRemove(thread.Id, out _);
      foreach (var listener in Listeners)
        listener.OnDebuggerBreak();
      Session.OnTargetEvent(new StepCompletedTargetEventArgs { Thread = thread, Process = Session.GetProcessInfo() });
      return true;
    }
  }
}
