/*
 * Models a ContinueWith step whose successor is an optional task continuation, which Next exposes
 * directly for chain traversal. Instances are built through Empty, FromContinuation or Rebase, and
 * Visit dispatches to the visitor's overload for this type.
 */
#nullable enable
using Mono.Debugging.Backend.CallStacks;

namespace Mono.Debugging.Async.Parser.Entries;

public sealed class ContinueWithFrame<TValue, TStackFrame> : AsyncInfrastructureFrame<TValue, TStackFrame>
    where TValue : class
{
    private ContinueWithFrame(IStackFrame<TStackFrame>? frame, ContinueWithTaskContinuation<TValue, TStackFrame>? continuation)
        : base(frame)
    {
        Continuation = continuation;
    }

    public ContinueWithTaskContinuation<TValue, TStackFrame>? Continuation { get; }
    public override AsyncInfrastructureFrame<TValue, TStackFrame>? Next => Continuation;
    public override void Visit(AsyncInfrastructureFrameVisitor<TValue, TStackFrame> visitor) => visitor.Visit(this);

    /// <summary>
    /// Passing null keeps the current Frame. The continuation reference is reused, so both objects
    /// point to the same successor.
    /// </summary>
    public ContinueWithFrame<TValue, TStackFrame> Rebase(IStackFrame<TStackFrame>? frame) =>
        new(frame ?? Frame, Continuation);

    public static ContinueWithFrame<TValue, TStackFrame> Empty(IStackFrame<TStackFrame>? frame) => new(frame, null);

    public static ContinueWithFrame<TValue, TStackFrame> FromContinuation(IStackFrame<TStackFrame>? frame,
        ContinueWithTaskContinuation<TValue, TStackFrame> continuation) => new(frame, continuation);
}
