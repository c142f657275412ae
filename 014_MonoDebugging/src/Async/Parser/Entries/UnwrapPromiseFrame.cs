/*
 * Represents an unwrap-promise step that links straight to an optional completion frame, with no
 * target record in between. Empty leaves the link null, Completion sets it, and Rebase keeps the
 * completion frame while swapping the stack frame.
 */
using Mono.Debugging.Backend.CallStacks;
using JetBrains.Annotations;

namespace Mono.Debugging.Async.Parser.Entries;

public sealed class UnwrapPromiseFrame<TValue, TStackFrame> : AsyncInfrastructureFrame<TValue, TStackFrame> where TValue : class
{
    private UnwrapPromiseFrame([CanBeNull] IStackFrame<TStackFrame> frame, [CanBeNull] TaskPromiseCompletionFrame<TValue, TStackFrame> completionFrame) : base(frame)
    {
        CompletionFrame = completionFrame;
    }

    [CanBeNull]
    public TaskPromiseCompletionFrame<TValue, TStackFrame> CompletionFrame { get; }

    /// <summary>
    /// Returns the completion frame as is, so a frame built by Empty ends the chain here.
    /// </summary>
    public override AsyncInfrastructureFrame<TValue, TStackFrame> Next => CompletionFrame;

    public override void Visit(AsyncInfrastructureFrameVisitor<TValue, TStackFrame> visitor)
    {
        visitor.Visit(this);
    }

    public static UnwrapPromiseFrame<TValue, TStackFrame> Empty([CanBeNull] IStackFrame<TStackFrame> frame)
    {
        return new UnwrapPromiseFrame<TValue, TStackFrame>(frame, null);
    }

    public static UnwrapPromiseFrame<TValue, TStackFrame> Completion([CanBeNull] IStackFrame<TStackFrame> frame, [NotNull] TaskPromiseCompletionFrame<TValue, TStackFrame> completion)
    {
        return new UnwrapPromiseFrame<TValue, TStackFrame>(frame, completion);
    }

    public UnwrapPromiseFrame<TValue, TStackFrame> Rebase([CanBeNull] IStackFrame<TStackFrame> frame)
    {
        // A null argument keeps the existing Frame; the same completion frame instance is reused.
        return new UnwrapPromiseFrame<TValue, TStackFrame>(frame ?? Frame, CompletionFrame);
    }
}
