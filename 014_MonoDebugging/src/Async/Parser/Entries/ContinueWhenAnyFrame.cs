/*
 * Models one ContinueWhenAny step in an async chain, pairing an optional stack frame with an
 * optional target that links onward. Construction goes only through Empty, ContinueWith,
 * CommonCwAny or Rebase, because the constructor is private. ContinueWith and CommonCwAny wrap
 * their frame in a ContinuationTarget or CommonCwAnyTarget record. Next pattern-matches that
 * record back to the wrapped frame, and Visit dispatches to the visitor overload for this type.
 */
#nullable enable
using Mono.Debugging.Backend.CallStacks;

namespace Mono.Debugging.Async.Parser.Entries;

public sealed class ContinueWhenAnyFrame<TValue, TStackFrame> : AsyncInfrastructureFrame<TValue, TStackFrame>
    where TValue : class
{
    private ContinueWhenAnyFrame(IStackFrame<TStackFrame>? frame, ContinueWhenAnyTarget? target)
        : base(frame)
    {
        Target = target;
    }

    public ContinueWhenAnyTarget? Target { get; }

    /// <summary>
    /// The target is deconstructed to reach the wrapped frame. An Empty instance's null target, or
    /// any target type other than these two, gives null and ends traversal here.
    /// </summary>
    public override AsyncInfrastructureFrame<TValue, TStackFrame>? Next => Target switch
    {
        ContinuationTarget(var continueWithFrame) => continueWithFrame,
        CommonCwAnyTarget(var commonCwAnyFrame) => commonCwAnyFrame,
        _ => null,
    };

    public override void Visit(AsyncInfrastructureFrameVisitor<TValue, TStackFrame> visitor) => visitor.Visit(this);
    public static ContinueWhenAnyFrame<TValue, TStackFrame> Empty(IStackFrame<TStackFrame>? frame) => new(frame, null);

    public static ContinueWhenAnyFrame<TValue, TStackFrame> ContinueWith(IStackFrame<TStackFrame>? frame,
        ContinueWithFrame<TValue, TStackFrame> continueWith) => new(frame, new ContinuationTarget(continueWith));

    public static ContinueWhenAnyFrame<TValue, TStackFrame> CommonCwAny(IStackFrame<TStackFrame>? frame,
        CommonCwAnyFrame<TValue, TStackFrame> commonCwAny) => new(frame, new CommonCwAnyTarget(commonCwAny));

    /// <summary>
    /// When frame is null the existing Frame is kept. The same Target instance is carried into the
    /// new object, and this one is left unchanged.
    /// </summary>
    public ContinueWhenAnyFrame<TValue, TStackFrame> Rebase(IStackFrame<TStackFrame>? frame) =>
        new(frame ?? Frame, target: Target);

    public abstract record ContinueWhenAnyTarget
    {
    }

    public sealed record ContinuationTarget(ContinueWithFrame<TValue, TStackFrame> ContinueWithFrame)
        : ContinueWhenAnyTarget;

    public sealed record CommonCwAnyTarget(CommonCwAnyFrame<TValue, TStackFrame> CommonCwAnyFrame)
        : ContinueWhenAnyTarget;
}
