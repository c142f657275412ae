/*
 * Snapshots where a thread stopped after a CorDebug step: the constructor resolves process, frame,
 * function, module, symbol method, metadata method, token, IL offset and sequence point once,
 * through StepperUtils.GetStepProperties. The query methods then answer from these fields or from
 * the session. CreateStepContext hands the same captured values to a new CorStepContext, so the
 * next step starts from this location without querying the thread again.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Debugger.CorApi.ComInterop;
using JetBrains.Debugger.CorApi.SharpGenUtil;
using JetBrains.Metadata.Access;
using JetBrains.Metadata.Reader.API;
using JetBrains.Util;
using Mono.Debugging.Client.Steppers;
using Mono.Debugging.Utils;
using Mono.Debugging.Win32.Utils;

namespace Mono.Debugging.Win32.Steppers.Impl
{
  public class CorAfterStepState : AfterStepState<ICorDebugThread, CorStepContext>
  {
    [NotNull]
    private readonly CorDebuggerSession mySession;

    [NotNull]
    private readonly ICorDebugThread myThread;

    [NotNull]
    public readonly ICorDebugStepper Stepper;

    public readonly CorDebugStepReason StepReason;

    [NotNull]
    public readonly ICorDebugProcess Process;

    [CanBeNull]
    public readonly ICorDebugFrame Frame;

    [CanBeNull]
    public readonly ICorDebugFunction Function;

    [CanBeNull]
    public readonly ICorDebugModule Module;

    [CanBeNull]
    public readonly MethodSpecification MethodInfo;

    [CanBeNull]
    public readonly Debugger.Common.ManagedSymbols.IManagedSymbolMethod Method;

    public readonly uint MethodToken;

    public readonly uint CurrentIlOffset;

    public readonly COR_DEBUG_STEP_RANGE? CurrentSequencePoint;

    public static CorAfterStepState CreateState([NotNull] CorDebuggerSession session, [NotNull] ICorDebugThread thread, [NotNull] ICorDebugStepper stepper, CorDebugStepReason stepReason)
    {
      return new CorAfterStepState(session, thread, stepper, stepReason);
    }
    
    /// <summary>
    /// The base class receives the session's wrapper for the raw thread from
    /// ThreadsManager.GetThread, and that wrapper is what Thread returns later.
    /// </summary>
    internal CorAfterStepState([NotNull] CorDebuggerSession session, [NotNull] ICorDebugThread thread, [NotNull] ICorDebugStepper stepper, CorDebugStepReason stepReason)
      : base(session.ThreadsManager.GetThread(thread))
    {
      StepReason = stepReason;
      mySession = session;
      myThread = thread;
      Stepper = stepper;
      
      (Process, Frame, Function, Module, Method, MethodInfo, MethodToken, CurrentIlOffset, CurrentSequencePoint) 
        = StepperUtils.GetStepProperties(mySession, thread);
    }
    
    public override bool HasQueuedCallbacks(ICorDebugThread thread)
    {
      return Process.HasQueuedCallbacks(thread);
    }

    public override void ContinueAllThreads()
    {
      mySession.ThreadsManager.ContinueWithTimeStamp();
    }

    /// <summary>
    /// A state without a resolved frame is invalid; Function, Module, Method and MethodInfo may
    /// also be null in that case.
    /// </summary>
    public override bool IsValid() => Frame != null;
    
    public override bool ContinueOnStepIn() => mySession.ContinueOnStepIn(
      MethodInfo);
    /// <summary>
    /// Without resolved metadata the method is never stepped through.
    /// </summary>
    public override bool ShouldStepThrough() => MethodInfo != null
                                           && MetadataUtil.ShouldStepThrough(MethodInfo);

    public override long GetThreadId() => myThread.GetThreadId();

    /// <summary>
    /// Walks the stack with a walker chosen by the session's debug kind and reduces each frame to
    /// token, IL offset and method name. Frames that cannot be converted yield null and are dropped
    /// by SelectNotNull rather than ending the walk.
    /// </summary>
    public override IEnumerable<CallStackElementShortInfo> EnumerateCallStackElements()
    {
      var frameWalker = mySession.StackWalkerFactory.CreateStackWalker(mySession.Options.DebugKind.ToWalkerType());
      return frameWalker.Walk(myThread).SelectNotNull(ToShortInfo);

      CallStackElementShortInfo ToShortInfo(ICorDebugFrame frame)
      {
        try
        {
          // Frames that are not IL frames return null here and are skipped.
          var ilFrame = frame.QI<ICorDebugILFrame>();
          if (ilFrame == null) return null;
          var function = frame.GetFunctionSafe();
          if (function == null) return null;
          var ipAndMappingResult = ilFrame.GetIPAndMappingResult();
          var ip = ipAndMappingResult.IpOffset;
          var token = function.GetToken();
          // If the module has no loaded metadata, the frame is skipped; a token that resolves to
          // no method still yields an element, with a null name.
          var internals = mySession.AppDomainsManager.GetOrCreateModuleInfo(function.GetModule()).Metadata
            ?.MetadataAssembly?.Internals;
          if (internals == null) return null;
          var methodInfo = internals.GetMethodFromToken(new MetadataToken(token));
          return new CallStackElementShortInfo(token, ip, methodInfo?.Method?.Name);
        }
        catch (System.Exception e)
        {
          // A failure on one frame is logged and drops only that frame, so the rest of the stack
          // is still enumerated.
          ourLogger.Error(e, "Failed to process stack frame");
          return null;
        }
      }
    }

    /// <summary>
    /// STEP_RETURN marks a step out, and STEP_CALL below marks a step into a call.
    /// </summary>
    public override bool IsStepOut() => (StepReason == CorDebugStepReason.STEP_RETURN);

    public override bool IsStepIn() => (StepReason == CorDebugStepReason.STEP_CALL);
    
    /// <summary>
    /// MethodInfo is not carried into the context; every other captured value is passed unchanged.
    /// </summary>
    public override CorStepContext CreateStepContext() => new CorStepContext(mySession, Thread.Thread, Stepper, Process, 
      Frame, Function, Module, Method, MethodToken, CurrentIlOffset, CurrentSequencePoint);
    public override string ToString()
    {
      return $"Thread Id: {Thread.Id}, Reason: {StepReason}, Method Specification: {MethodInfo}, Current IL Offset: {CurrentIlOffset}, Method: {{{Method}}}";
    }
  }
}
