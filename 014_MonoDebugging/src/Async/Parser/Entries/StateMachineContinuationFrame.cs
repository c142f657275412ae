/*
 * A continuation entry that points to the state machine wrapper frame it leads to and exposes that
 * frame as Next. The wrapper argument has no nullability annotation and is stored as given, so
 * Next is null when null is passed.
 */
using JetBrains.Annotations;
using Mono.Debugging.Backend.CallStacks;

// MelbeTra disable CheckNamespace

namespace Mono.Debugging.Async.Parser.Entries;

public class StateMachineContinuationFrame<TValue, TStackFrame> : ContinuationFrame<TValue, TStackFrame>
    where TValue : class
{
    public StateMachineContinuationFrame(
        [CanBeNull] IStackFrame<TStackFrame> frame,
        StateMachineWrapperFrame<TValue, TStackFrame> wrapperMoveNextFrame
    ) : base(frame) {
        MoveNext = wrapperMoveNextFrame;
    }
    
    public StateMachineWrapperFrame<TValue, TStackFrame> MoveNext { get; }
    
    public override AsyncInfrastructureFrame<TValue, TStackFrame> Next => MoveNext; 

    public override void Visit(AsyncInfrastructureFrameVisitor<TValue, TStackFrame> visitor) =>
        visitor.Visit(this);
}
