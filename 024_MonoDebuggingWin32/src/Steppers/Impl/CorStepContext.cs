/*
 * Carries the Cor-specific position a step starts from: the session and stepper, plus process,
 * frame, function and module, while the base StepContext keeps method, token, IL offset and
 * sequence-point range. CreateStepContext reads the thread's current position through
 * CorStepperUtils.GetStepProperties and discards the method specification; CorAfterStepState
 * builds an instance from the values it already captured.
 */
using JetBrains.Annotations;
using JetBrains.Debugger.CorApi.ComInterop;
using Mono.Debugging.Backend.CallStacks;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.Steppers;
using Mono.Debugging.Win32.Frames;
using Mono.Debugging.Win32.Utils;
using Debugger.Common.ManagedSymbols;
using ICorThread = Mono.Debugging.Win32.Threads.ICorThread;

namespace Mono.Debugging.Win32.Steppers.Impl
{
  public class CorStepContext : StepContext<ICorThread>
  {
    [NotNull]
    public CorDebuggerSession Session { get; }

    [NotNull]
    public ICorDebugStepper Stepper { get; }

    [CanBeNull]
    public ICorDebugProcess Process { get; }

    [CanBeNull]
    public ICorFrame Frame { get; }

    [CanBeNull]
    public ICorDebugFunction Function { get; }

    [CanBeNull]
    public ICorDebugModule Module { get; }

    public static CorStepContext CreateStepContext(
      [NotNull] CorDebuggerSession session,
      [NotNull] ICorThread thread,
      [NotNull] ICorDebugStepper stepper)
    {
      var (process, frame, function, module, method, _, methodToken, (currentIlOffset, sequencePointRange)) = CorStepperUtils.GetStepProperties(session, thread);
      return new CorStepContext(session, thread, stepper, process, frame, function, module, method, methodToken,
        currentIlOffset, sequencePointRange);
    }

    /// <summary>
    /// Only session, thread and stepper are required to be non-null; the thread supplies both the
    /// base thread and the ThreadId passed to the base constructor.
    /// </summary>
    public CorStepContext(
      [NotNull] CorDebuggerSession session,
      [NotNull] ICorThread thread,
      [NotNull] ICorDebugStepper stepper,
      [CanBeNull] ICorDebugProcess process,
      [CanBeNull] ICorFrame frame,
      [CanBeNull] ICorDebugFunction function,
      [CanBeNull] ICorDebugModule module,
      [CanBeNull] IManagedSymbolMethod method,
      uint methodToken,
      uint currentIlOffset,
      SequencePointRange? sequencePointRange)
      : base(thread, methodToken, method, sequencePointRange, currentIlOffset, thread.ThreadId)
    {
      Session = session;
      Stepper = stepper;
      Process = process;
      Frame = frame;
      Function = function;
      Module = module;
    }
  }
}
