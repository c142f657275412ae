using JetBrains.Annotations;
using JetBrains.Debugger.CorApi.ComInterop;
using Mono.Debugging.Backend.CallStacks;
using Mono.Debugging.Backend.CallStacks.Async;
using Mono.Debugging.Backend.Threads;
using Mono.Debugging.Backend.Values.ValueRoles.Typed.Decorators;
using Mono.Debugging.Client.DebuggerOptions;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Win32.Frames;
using Mono.Debugging.Win32.Threads;
using Mono.Debugging.Win32.Values;

namespace Mono.Debugging.Win32
{
  /// <summary>The runtime's objects under a frame of a call stack of the CLR debugger; each throws InvalidCastException for another debugger's frame.</summary>
  public static class StackFrameEx
  {
    [NotNull]
    public static ICorFrame CorFrame([NotNull] this IStackFrame frame) => frame.GetCorFrame();

    [NotNull]
    public static ICorFrame GetCorFrame([NotNull] this IStackFrame frame) => ((IStackFrame<ICorFrame>)frame).Frame;

    [NotNull]
    public static ICorDebugFunction GetFunction([NotNull] this IStackFrame frame) => frame.GetCorFrame().GetFunction();

    /// <summary>The async state machine whose MoveNext the frame runs; null when it runs none.</summary>
    [CanBeNull]
    public static AsyncStateMachineDecorator<ICorValue> RetrieveStateMachine([NotNull] this IStackFrame<ICorFrame> frame, IEvaluationOptions evaluationOptions, JetBrains.Util.ILogger logger) =>
      frame.RetrieveStateMachine<ICorFrame, ICorValue>(evaluationOptions, logger);

    /// <summary>The runtime's thread that runs the frame.</summary>
    [NotNull]
    public static ICorThread GetCorThread([NotNull] this IStackFrame frame) => ((IThread<ICorThread>)frame.CallStack.Thread).Thread;

    /// <summary>A new evaluation on the frame's thread, for running code in the debuggee there.</summary>
    [NotNull]
    public static ICorDebugEval CreateEval([NotNull] this IStackFrame frame) => frame.GetCorThread().CorDebugThread.CreateEval();

    /// <summary>The app domain of the frame's module; null when the frame has no module.</summary>
    [CanBeNull]
    public static ICorDebugAppDomain GetCorAppDomain([NotNull] this IStackFrame frame) =>
      ((CorFramePhysicalAdapter)frame.ToInternal().PhysicalAdapter).AppDomain;

    [NotNull]
    public static ICorDebugModule GetCorModule([NotNull] this IStackFrame frame) => frame.GetFunction().GetModule();
  }
}
