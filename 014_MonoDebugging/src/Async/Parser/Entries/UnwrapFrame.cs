/*
 * Represents an unwrap step in the frame chain, holding an optional stack frame and an optional
 * target. The factories build either an empty frame or one whose target wraps an unwrap-promise
 * frame, and Rebase moves that target onto another stack frame. Next reads the promise frame back
 * out of the target, so the chain continues through it.
 */
using Mono.Debugging.Backend.CallStacks;
using JetBrains.Annotations;

namespace Mono.Debugging.Async.Parser.Entries;

public sealed class UnwrapFrame<TValue, TStackFrame> : AsyncInfrastructureFrame<TValue, TStackFrame> where TValue : class
{
    private UnwrapFrame([CanBeNull] IStackFrame<TStackFrame> frame, [CanBeNull] TaskExtensionsUnwrapTarget target) : base(frame)
    {
        Target = target;
    }

    [CanBeNull]
    public TaskExtensionsUnwrapTarget Target { get; }

    public override AsyncInfrastructureFrame<TValue, TStackFrame> Next =>
        Target is UnwrapPromiseTarget { UnwrapPromiseFrame: var value } ? value : null;

    public override void Visit(AsyncInfrastructureFrameVisitor<TValue, TStackFrame> visitor)
    {
        visitor.Visit(this);
    }

    /// <summary>
    /// The stack frame defaults to null here, unlike the other Empty factories, so Empty() gives a
    /// frame with neither stack frame nor target.
    /// </summary>
    public static UnwrapFrame<TValue, TStackFrame> Empty([CanBeNull] IStackFrame<TStackFrame> frame = null)
    {
        return new UnwrapFrame<TValue, TStackFrame>(frame, null);
    }

    public static UnwrapFrame<TValue, TStackFrame> UnwrapPromise([CanBeNull] IStackFrame<TStackFrame> frame, [NotNull] UnwrapPromiseFrame<TValue, TStackFrame> unwrapPromise)
    {
        return new UnwrapFrame<TValue, TStackFrame>(frame, new UnwrapPromiseTarget(unwrapPromise));
    }

    public UnwrapFrame<TValue, TStackFrame> Rebase([CanBeNull] IStackFrame<TStackFrame> frame)
    {
        return new UnwrapFrame<TValue, TStackFrame>(frame ?? Frame, Target);
    }

    public abstract record TaskExtensionsUnwrapTarget
    {

    }

    public sealed record UnwrapPromiseTarget([NotNull] UnwrapPromiseFrame<TValue, TStackFrame> UnwrapPromiseFrame) : TaskExtensionsUnwrapTarget
    {

    }
}
