/*
 * Links a stack frame to the continuation frame it leads to, and exposes that continuation as the
 * next entry of the chain.
 */
using JetBrains.Annotations;
using Mono.Debugging.Backend.CallStacks;

// MelbeTra disable CheckNamespace

namespace Mono.Debugging.Async.Parser.Entries;

public sealed class RunContinuationsFrame<TValue, TStackFrame> : AsyncInfrastructureFrame<TValue, TStackFrame>
    where TValue : class
{
    public RunContinuationsFrame(
        [CanBeNull] IStackFrame<TStackFrame> frame,
        [CanBeNull] ContinuationFrame<TValue, TStackFrame> continuationFrame
    ) : base(frame) {
        Continuation = continuationFrame;
    }
    
    public ContinuationFrame<TValue, TStackFrame> Continuation { get; }

    
    public override AsyncInfrastructureFrame<TValue, TStackFrame> Next => Continuation;

    public override void Visit(AsyncInfrastructureFrameVisitor<TValue, TStackFrame> visitor) =>
        visitor.Visit(this);

    /// <summary>
    /// The continuation is kept and only the stack frame changes; a null argument keeps the current
    /// frame, so Rebase(null) builds an equal copy.
    /// </summary>
    public RunContinuationsFrame<TValue, TStackFrame> Rebase(
        [CanBeNull] IStackFrame<TStackFrame> newFrame
    ) => new(newFrame ?? Frame, Continuation);
}
