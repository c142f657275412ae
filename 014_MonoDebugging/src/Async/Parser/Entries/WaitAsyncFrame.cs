/*
 * Represents a wait step in the frame chain, holding an optional stack frame and an optional
 * target record. CancellationPromise stores the given continuation frame inside a
 * ContinuationTarget, Empty stores no target, and Rebase copies the target onto a different stack
 * frame. Next reads the continuation back out of the target.
 */
using Mono.Debugging.Backend.CallStacks;
using JetBrains.Annotations;

namespace Mono.Debugging.Async.Parser.Entries;

public sealed class WaitAsyncFrame<TValue, TStackFrame> : AsyncInfrastructureFrame<TValue, TStackFrame> where TValue : class
{
    private WaitAsyncFrame([CanBeNull] IStackFrame<TStackFrame> frame, [CanBeNull] WaitAsyncTarget target) : base(frame)
    {
        Target = target;
    }

    [CanBeNull]
    public WaitAsyncTarget Target { get; }

    /// <summary>
    /// Only a ContinuationTarget yields a next frame; a null target, or any other WaitAsyncTarget
    /// subtype, ends the chain with null.
    /// </summary>
    public override AsyncInfrastructureFrame<TValue, TStackFrame> Next =>
        Target is ContinuationTarget { Continuation: var value } ? value : null;

    public override void Visit(AsyncInfrastructureFrameVisitor<TValue, TStackFrame> visitor)
    {
        visitor.Visit(this);
    }

    public static WaitAsyncFrame<TValue, TStackFrame> Empty([CanBeNull] IStackFrame<TStackFrame> frame)
    {
        return new WaitAsyncFrame<TValue, TStackFrame>(frame, null);
    }

    public static WaitAsyncFrame<TValue, TStackFrame> CancellationPromise([CanBeNull] IStackFrame<TStackFrame> frame, [NotNull] ContinuationFrame<TValue, TStackFrame> cancellationPromise)
    {
        return new WaitAsyncFrame<TValue, TStackFrame>(frame, new ContinuationTarget(cancellationPromise));
    }

    public WaitAsyncFrame<TValue, TStackFrame> Rebase([CanBeNull] IStackFrame<TStackFrame> frame)
    {
        return new WaitAsyncFrame<TValue, TStackFrame>(frame ?? Frame, Target);
    }

    public abstract record WaitAsyncTarget
    {

    }

    /// <summary>
    /// Nested here, this is a separate type from the ContinuationTarget in TaskWhenAnyFrame,
    /// despite the shared name.
    /// </summary>
    public sealed record ContinuationTarget([NotNull] ContinuationFrame<TValue, TStackFrame> Continuation) : WaitAsyncTarget
    {

    }
}
