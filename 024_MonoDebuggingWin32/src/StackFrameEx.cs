using JetBrains.Annotations;
using JetBrains.Debugger.CorApi.ComInterop;
using Mono.Debugging.Backend.CallStacks;
using Mono.Debugging.Backend.CallStacks.Async;
using Mono.Debugging.Backend.Values.ValueRoles.Typed.Decorators;
using Mono.Debugging.Client.DebuggerOptions;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Win32.Frames;

namespace Mono.Debugging.Win32
{
  /// <summary>The runtime's objects under a frame of a call stack of the CLR debugger; each throws InvalidCastException for another debugger's frame.</summary>
  public static class StackFrameEx
  {
    [NotNull]
    public static ICorFrame CorFrame([NotNull] IStackFrame frame) => frame.GetCorFrame();

    [NotNull]
    public static ICorFrame GetCorFrame([NotNull] this IStackFrame frame) => ((IStackFrame<ICorFrame>)frame).Frame;

    [NotNull]
    public static ICorDebugFunction GetFunction([NotNull] this IStackFrame frame) => frame.GetCorFrame().GetFunction();

    /// <summary>The async state machine whose MoveNext the frame runs; null when it runs none.</summary>
    [CanBeNull]
    public static AsyncStateMachineDecorator<ICorValue> RetrieveStateMachine([NotNull] this IStackFrame<ICorFrame> frame, IEvaluationOptions evaluationOptions, JetBrains.Util.ILogger logger) =>
      frame.RetrieveStateMachine<ICorFrame, ICorValue>(evaluationOptions, logger);

    [NotNull]
    public static ICorDebugModule GetCorModule([NotNull] this IStackFrame frame) => frame.GetFunction().GetModule();
  }
}
