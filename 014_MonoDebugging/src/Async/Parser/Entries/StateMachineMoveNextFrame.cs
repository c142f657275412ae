/*
 * Represents a state machine step frame in one of two modes, built only through the Completed and
 * Active factories because the constructor is private. Completed frames require a
 * promise-completion successor and set IsCompleting. Active frames accept any successor, or none.
 */
using JetBrains.Annotations;
using Mono.Debugging.Backend.CallStacks;
using Mono.Debugging.Backend.Values.ValueRoles.Typed.Decorators;

// MelbeTra disable CheckNamespace

namespace Mono.Debugging.Async.Parser.Entries;

public sealed class StateMachineMoveNextFrame<TValue, TStackFrame> : AsyncInfrastructureFrame<TValue, TStackFrame>
    where TValue : class
{
    [CanBeNull]
    public AsyncStateMachineDecorator<TValue> StateMachine { get; }

    [CanBeNull]
    public PromiseCompletionFrame<TValue, TStackFrame> Completion {
        // Only a completing frame exposes its successor as a completion; for an active frame this
        // is null even when Next is a PromiseCompletionFrame.
        get {
            return IsCompleting
                ? Next as PromiseCompletionFrame<TValue, TStackFrame>
                : null;
        }
    }

    public override AsyncInfrastructureFrame<TValue, TStackFrame> Next { get; }

    public override void Visit(AsyncInfrastructureFrameVisitor<TValue, TStackFrame> visitor) => visitor.Visit(this);

    public bool IsCompleting { get; }

    private StateMachineMoveNextFrame(
        [CanBeNull] IStackFrame<TStackFrame> frame,
        [CanBeNull] AsyncStateMachineDecorator<TValue> stateMachine,
        [CanBeNull] AsyncInfrastructureFrame<TValue, TStackFrame> promiseCompletionEntry,
        bool isActive
    ) : base(frame) {
        StateMachine = stateMachine;
        // The stored flag is the inverse of isActive: Active passes true, so IsCompleting is
        // false, and Completed passes false, so it is true.
        IsCompleting = !isActive;
        Next = promiseCompletionEntry;
    }

    public static StateMachineMoveNextFrame<TValue, TStackFrame> Completed(
        [CanBeNull] IStackFrame<TStackFrame> frame,
        [CanBeNull] AsyncStateMachineDecorator<TValue> stateMachine,
        [NotNull] PromiseCompletionFrame<TValue, TStackFrame> nextFrame
    ) => new(frame, stateMachine, nextFrame, false);

    public static StateMachineMoveNextFrame<TValue, TStackFrame> Active(
        [CanBeNull] IStackFrame<TStackFrame> frame,
        [CanBeNull] AsyncStateMachineDecorator<TValue> stateMachine,
        [CanBeNull] AsyncInfrastructureFrame<TValue, TStackFrame> nextEntry = null
    ) => new(frame, stateMachine, nextEntry, true);
}
