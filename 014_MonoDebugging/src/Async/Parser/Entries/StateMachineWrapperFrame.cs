/*
 * Wraps a state machine decorator and an optional MoveNext frame, and exposes that MoveNext frame
 * as the next entry of the chain. StateMachineContinuationFrame points to frames of this type.
 */
using JetBrains.Annotations;
using Mono.Debugging.Backend.CallStacks;
using Mono.Debugging.Backend.Values.ValueRoles.Typed.Decorators;

// MelbeTra disable CheckNamespace

namespace Mono.Debugging.Async.Parser.Entries;

public class StateMachineWrapperFrame<TValue, TStackFrame> : AsyncInfrastructureFrame<TValue, TStackFrame>
    where TValue : class
{
    public StateMachineWrapperFrame(
        [CanBeNull] IStackFrame<TStackFrame> frame,
        [CanBeNull] AsyncStateMachineDecorator<TValue> stateMachine,
        [CanBeNull] StateMachineMoveNextFrame<TValue, TStackFrame> moveNextFrame = null
    ) : base(frame) {
        MoveNextFrame = moveNextFrame;
        StateMachine = stateMachine;
        // Next is set once here to the same object as MoveNextFrame, so the two always match.
        Next = moveNextFrame;
    }
    
    [CanBeNull]
    public StateMachineMoveNextFrame<TValue, TStackFrame> MoveNextFrame { get; }
    
    [CanBeNull]
    public AsyncStateMachineDecorator<TValue> StateMachine { get; }

    public override AsyncInfrastructureFrame<TValue, TStackFrame> Next { get; }

    public override void Visit(AsyncInfrastructureFrameVisitor<TValue, TStackFrame> visitor) => visitor.Visit(this);

    /// <summary>
    /// Copies the state machine and the MoveNext frame onto a new stack frame, keeping the current
    /// frame when the argument is null.
    /// </summary>
    public StateMachineWrapperFrame<TValue, TStackFrame> Rebase(
        [CanBeNull] IStackFrame<TStackFrame> frame
    ) => new(frame ?? Frame, StateMachine, MoveNextFrame);
}
