/*
 * Carries the location a step starts from. The static CreateStepContext reads it fresh from the
 * thread through StepperUtils.GetStepProperties, while the public constructor takes values already
 * gathered elsewhere, as CorAfterStepState does.
 */
using JetBrains.Annotations;
using JetBrains.Debugger.CorApi.ComInterop;
using Mono.Debugging.Client.Steppers;

namespace Mono.Debugging.Win32.Steppers.Impl
{
  public class CorStepContext : StepContext<ICorDebugThread>
  {
    /// <summary>
    /// Read once in the constructor, so GetThreadId answers without calling into the thread again.
    /// </summary>
    private readonly uint myThreadId;

    [NotNull] 
    public CorDebuggerSession Session { get; }

    [NotNull] 
    public ICorDebugStepper Stepper { get; }

    [CanBeNull] 
    public ICorDebugProcess Process { get; }

    [CanBeNull] 
    public ICorDebugFrame Frame { get; }

    [CanBeNull] 
    public ICorDebugFunction Function { get; }

    [CanBeNull] 
    public ICorDebugModule Module { get; }

    [CanBeNull] 
    public Debugger.Common.ManagedSymbols.IManagedSymbolMethod Method { get; }

    public uint MethodToken { get; }

    public uint CurrentIlOffset { get; }

    public COR_DEBUG_STEP_RANGE? CurrentSequencePoint { get; }

    public static CorStepContext CreateStepContext(
      [NotNull] CorDebuggerSession session,
      [NotNull] ICorDebugThread thread,
      [NotNull] ICorDebugStepper stepper)
    {
      // The metadata method specification returned by GetStepProperties is discarded, because the
      // context has no field for it.
      var (cur_process, cur_frame, cur_function, cur_module, cur_method, _, methodToken, currentIlOffset, currentSequencePoint) 
        = StepperUtils.GetStepProperties(session, thread);
      return new CorStepContext(session, thread, stepper, cur_process, cur_frame, cur_function, cur_module, cur_method,
        methodToken, 
        currentIlOffset, 
        currentSequencePoint);
    }

    /// <summary>
    /// Process, frame, function, module and method are accepted as null, matching stop locations
    /// that could not be resolved.
    /// </summary>
    public CorStepContext(
      [NotNull] CorDebuggerSession session,
      [NotNull] ICorDebugThread thread,
      [NotNull] ICorDebugStepper stepper,
      [CanBeNull] ICorDebugProcess process,
      [CanBeNull] ICorDebugFrame frame,
      [CanBeNull] ICorDebugFunction function,
      [CanBeNull] ICorDebugModule module,
      [CanBeNull] Debugger.Common.ManagedSymbols.IManagedSymbolMethod method,
      uint methodToken,
      uint currentIlOffset,
      COR_DEBUG_STEP_RANGE? currentSequencePoint)
      : base(thread)
    {
      Session = session;
      Stepper = stepper;
      Process = process;
      Frame = frame;
      Function = function;
      Module = module;
      Method = method;
      MethodToken = methodToken;
      CurrentIlOffset = currentIlOffset;
      myThreadId = thread.GetThreadId();
      CurrentSequencePoint = currentSequencePoint;
    }

    public override long GetThreadId()
    {
      return myThreadId;
    }
  }
}
