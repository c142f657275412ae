/*
 * Captures where a thread stopped after a Cor debugger step completed, and answers the generic
 * stepping logic's questions about that spot. The constructor records the stepper and step reason,
 * then fills process, frame, function, module, method, token, IL offset and sequence-point range
 * in one call to CorStepperUtils.GetStepProperties. Most query methods only read these captured
 * fields; IsValid, IsUserCode, EnumerateCallStackElements and CallStackFrameCount go back to the
 * session or the live thread. CreateStepContext passes the same captured values to a
 * CorStepContext.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Debugger.CorApi.ComInterop;
using JetBrains.Debugger.CorApi.SharpGenUtil;
using JetBrains.Metadata.Access;
using JetBrains.Metadata.Reader.API;
using JetBrains.UI.Interop;
using JetBrains.Util;
using Mono.Debugging.Client.Steppers;
using Mono.Debugging.Utils;
using Mono.Debugging.Win32.Frames;
using Mono.Debugging.Win32.Utils;
using ExternalCodeInfo = Mono.Debugging.Client.ExternalCodeInfo;
using ICorThread = Mono.Debugging.Win32.Threads.ICorThread;
using IManagedSymbolMethod = Debugger.Common.ManagedSymbols.IManagedSymbolMethod;

namespace Mono.Debugging.Win32.Steppers.Impl
{
  public class CorAfterStepState : AfterStepState<ICorThread, CorStepContext>
  {
    /// <summary>
    /// Public factory that forwards to the internal constructor.
    /// </summary>
    public static CorAfterStepState CreateState(
      [NotNull] CorDebuggerSession session,
      [NotNull] ICorThread thread,
      [NotNull] ICorDebugStepper stepper,
      CorDebugStepReason stepReason)
    {
      return new CorAfterStepState(session, thread, stepper, stepReason);
    }

    [NotNull]
    private readonly CorDebuggerSession mySession;

    [NotNull]
    private readonly ICorThread myThread;

    [NotNull]
    public readonly ICorDebugStepper Stepper;
    public readonly CorDebugStepReason StepReason;
    [NotNull]
    public readonly ICorDebugProcess Process;
    [CanBeNull]
    public readonly ICorFrame Frame;
    [CanBeNull]
    public readonly ICorDebugFunction Function;
    [CanBeNull]
    public readonly ICorDebugModule Module;
    [CanBeNull]
    public readonly MethodSpecification MethodInfo;
    [CanBeNull]
    public readonly IManagedSymbolMethod Method;
    public readonly uint MethodToken;
    public readonly uint CurrentIlOffset;
    /// <summary>
    /// Unlike the other captured values this field is not readonly; GetSequencePointState returns
    /// null while it has no value.
    /// </summary>
    public SequencePointRange? SequencePointRange;

    internal CorAfterStepState(
      [NotNull] CorDebuggerSession session,
      [NotNull] ICorThread thread,
      [NotNull] ICorDebugStepper stepper,
      CorDebugStepReason stepReason
    ) : base(session.ThreadsManager.GetThread(thread), session)
    {
      StepReason = stepReason;
      mySession = session;
      myThread = thread;
      Stepper = stepper;

      (Process, Frame, Function, Module, Method, MethodInfo, MethodToken, (CurrentIlOffset, SequencePointRange)) =
        CorStepperUtils.GetStepProperties(mySession, thread);
    }

    public override bool HasQueuedCallbacks(ICorThread thread)
    {
      return Process.HasQueuedCallbacks(thread.CorDebugThread);
    }

    /// <summary>
    /// A state with a captured managed frame is valid. Without one, it is valid only in mixed mode
    /// and only when the thread's active chain was entered from unmanaged code; in every other case
    /// it is invalid.
    /// </summary>
    public override bool IsValid()
    {
      if (Frame != null)
        return true;

      if (mySession.IsMixedMode)
      {
        // Failures of these COM calls go through HResultsEx.AssertSucceeded instead of making
        // IsValid return false.
        HResultsEx.AssertSucceeded(Thread.Thread.CorDebugThread.GetActiveChain(out var chain));

        HResultsEx.AssertSucceeded(chain.GetReason(out CorDebugChainReason reason));
        return reason == CorDebugChainReason.CHAIN_ENTER_UNMANAGED;
      }

      return false;
    }

    /// <summary>
    /// True only when the method's metadata carries DebuggerStepperBoundaryAttribute; a null
    /// MethodInfo or Method gives null, and the == true comparison turns that into false.
    /// </summary>
    public override bool ContinueOnStepIn() => MethodInfo?.Method?.HasAttributeOfTypes(typeof(System.Diagnostics.DebuggerStepperBoundaryAttribute)) == true;

    /// <summary>
    /// User code means the external-code provider reports ExternalCodeInfo.None for the captured
    /// frame; Frame is passed even when it is null.
    /// </summary>
    public override bool IsUserCode()
    {
      return mySession.CorExceptionEventsProcessor.ExternalCodeInfoProvider.GetFrameInfo(Frame) ==
             ExternalCodeInfo.None;
    }

    /// <summary>
    /// A state without method metadata is never treated as step-through; the same holds for
    /// IsDebuggerHidden below.
    /// </summary>
    public override bool IsDebuggerStepThrough()
    {
      return MethodInfo != null && MethodInfo.ShouldStepThrough();
    }

    public override bool IsDebuggerHidden()
    {
      return MethodInfo != null && MethodInfo.IsDebuggerHidden();
    }

    public override long GetThreadId()
    {
      return myThread.ThreadId;
    }

    /// <summary>
    /// Walks the thread's current stack with a walker chosen from the session's debug kind, maps
    /// each frame through ProcessFrame, and drops the frames for which it returns null.
    /// </summary>
    public override IEnumerable<CallStackElementShortInfo> EnumerateCallStackElements()
    {
      var stackWalker = mySession.StackWalkerFactory.CreateStackWalker(mySession.Options.DebugKind.ToWalkerType());
      IEnumerable<ICorDebugFrame>
        enumerable = stackWalker.Walk(myThread.CorDebugThread);
      return enumerable.SelectNotNull(ProcessFrame);
    }

    /// <summary>
    /// Builds a short record of method token, IL instruction index and method name. Non-IL frames,
    /// frames without a function and modules without assembly metadata give null. Any exception is
    /// logged and also gives null, so one bad frame does not end the walk.
    /// </summary>
    private CallStackElementShortInfo ProcessFrame(ICorDebugFrame frame)
    {
      try
      {
        if (!(ComObjectEx.QI<ICorDebugILFrame>(frame) is { } ilFrame))
          return null;

        var function = frame.GetFunctionSafe();
        if (function == null)
          return null;

        var (corInstructionIndex, _) = ilFrame.GetIPAndMappingResult();
        var token = function.GetToken();

        var module = function.GetModule();
        var metadata = mySession.AppDomainsManager.GetOrCreateModuleInfo(module).Metadata;
        if (metadata?.MetadataAssembly?.Internals is not { } moduleAssembly)
          return null;

        // The name passed on can still be null when the token does not resolve to a method.
        MethodSpecification signature = moduleAssembly.GetMethodFromToken(new MetadataToken(token));
        return new CallStackElementShortInfo(token, corInstructionIndex, signature?.Method?.Name);
      }
      catch (Exception exception)
      {
        Logger.Error(exception, "Failed to process stack frame");
      }

      return null;
    }

    /// <summary>
    /// STEP_RETURN is the CorDebug reason for a step that stopped after leaving a method;
    /// STEP_CALL, below, is the reason for one that stopped after entering a method.
    /// </summary>
    public override bool IsStepOut()
    {
      return StepReason == CorDebugStepReason.STEP_RETURN;
    }

    public override bool IsStepIn()
    {
      return StepReason == CorDebugStepReason.STEP_CALL;
    }

    public override CorStepContext CreateStepContext()
    {
      return new CorStepContext(mySession, Thread.Thread, Stepper, Process, Frame, Function, Module, Method, MethodToken,
        CurrentIlOffset, SequencePointRange);
    }

    public override string ToString()
    {
      return $"Thread Id: {Thread.Id}, Reason: {StepReason}, Method Specification: {MethodInfo}, Current IL Offset: {CurrentIlOffset}, Method: {{{Method}}}";
    }

    public override string GetMethodPositionPresentation()
    {
      var jetMethod = MethodInfo?.Method;
      if (jetMethod != null)
        return $"{jetMethod}, {CurrentIlOffset}";

      return "<unknown>";
    }

    /// <summary>
    /// Without a captured range there is no state. Otherwise the range is paired with the method
    /// token and the current stack depth.
    /// </summary>
    public override SequencePointState GetSequencePointState()
    {
      if (SequencePointRange is not { } sequencePointRange)
        return null;

      return new SequencePointState(MethodToken, sequencePointRange, CallStackFrameCount);
    }

    /// <summary>
    /// Evaluated on each access and reads the session's active thread, not necessarily the thread
    /// this state was captured for.
    /// </summary>
    public override int CallStackFrameCount => mySession.ActiveThread.CallStack.FrameCount;
  }
}
