/*
 * Models one ContinueWhenAll step in a parsed async chain, holding an optional stack frame and an
 * optional target that points to the next frame. The private constructor means instances come only
 * from the static factories or Rebase. The factories are Empty for no target, or ContinueWith and
 * CommonCwAll, each of which wraps its frame in the matching target record. Next unwraps that
 * record for traversal, and Visit hands this instance to the visitor's overload for its own type.
 */
#nullable enable
using Mono.Debugging.Backend.CallStacks;

namespace Mono.Debugging.Async.Parser.Entries;

public sealed class ContinueWhenAllFrame<TValue, TStackFrame> : AsyncInfrastructureFrame<TValue, TStackFrame>
    where TValue : class
{
    private ContinueWhenAllFrame(IStackFrame<TStackFrame>? frame, ContinueWhenAllTarget? target)
        : base(frame)
    {
        Target = target;
    }

    public ContinueWhenAllTarget? Target { get; }

    /// <summary>
    /// The target is matched by deconstruction. A frame built with Empty has a null target, and it
    /// and any other target kind yield null, which ends the walk at this frame.
    /// </summary>
    public override AsyncInfrastructureFrame<TValue, TStackFrame>? Next => Target switch
    {
        ContinuationTarget(var continueWithFrame) => continueWithFrame,
        CommonCwAllTarget(var commonCwAllFrame) => commonCwAllFrame,
        _ => null,
    };

    public override void Visit(AsyncInfrastructureFrameVisitor<TValue, TStackFrame> visitor) => visitor.Visit(this);
    public static ContinueWhenAllFrame<TValue, TStackFrame> Empty(IStackFrame<TStackFrame>? frame) => new(frame, null);

    public static ContinueWhenAllFrame<TValue, TStackFrame> ContinueWith(IStackFrame<TStackFrame>? frame,
        ContinueWithFrame<TValue, TStackFrame> continueWith) => new(frame, new ContinuationTarget(continueWith));

    public static ContinueWhenAllFrame<TValue, TStackFrame> CommonCwAll(IStackFrame<TStackFrame>? frame,
        CommonCwAllFrame<TValue, TStackFrame> commonCwAll) => new(frame, new CommonCwAllTarget(commonCwAll));

    /// <summary>
    /// A null argument keeps the current Frame, so Rebase(null) returns a new instance equal to
    /// this one. The target is reused, not copied.
    /// </summary>
    public ContinueWhenAllFrame<TValue, TStackFrame> Rebase(IStackFrame<TStackFrame>? frame) =>
        new(frame ?? Frame, target: Target);

    public abstract record ContinueWhenAllTarget
    {
    }

    public sealed record ContinuationTarget(ContinueWithFrame<TValue, TStackFrame> ContinueWithFrame)
        : ContinueWhenAllTarget;

    public sealed record CommonCwAllTarget(CommonCwAllFrame<TValue, TStackFrame> CommonCwAllFrame)
        : ContinueWhenAllTarget;
}
