using JetBrains.Annotations;
using Mono.Debugging.Client.CallStacks;

namespace Mono.Debugging.Backend.CallStacks.Async
{
  /// <summary>
  /// The logical frame of an async method that awaits, directly or through others, the method
  /// running in a physical MoveNext frame; it reads the physical frame's call stack and runtime
  /// frame, and its values come from its state machine.
  /// </summary>
  public sealed class AsyncStackFrame<TFrame> : StackFrameBase<TFrame>
  {
    public AsyncStackFrame([NotNull] IStackFrame<TFrame> physicalFrame, int index, [NotNull] IAsyncStateMachineRole asyncStateMachine,
      [NotNull] IStackFrameServicesFacade<TFrame> frameServices) : base(index, frameServices)
    {
      PhysicalFrame = physicalFrame;
      AsyncAsyncStateMachine = asyncStateMachine;
    }

    /// <summary>The MoveNext frame whose chain of awaiters this frame belongs to.</summary>
    [NotNull] public IStackFrame<TFrame> PhysicalFrame { get; }

    [NotNull] public IAsyncStateMachineRole AsyncAsyncStateMachine { get; }

    public override ICallStack<TFrame> CallStack => PhysicalFrame.CallStack;

    public override TFrame Frame => PhysicalFrame.Frame;

    /// <summary>Logical frames are not linked to a caller.</summary>
    public override Client.CallStacks.IStackFrame CallerFrame => null;
  }
}
