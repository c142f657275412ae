/*
 * A continuation entry that leads to a task promise-completion frame. That frame is required and
 * is exposed as Next, so a walk along Next steps from this continuation into the completion frame.
 */
using JetBrains.Annotations;
using Mono.Debugging.Backend.CallStacks;

// MelbeTra disable CheckNamespace

namespace Mono.Debugging.Async.Parser.Entries;

public class TaskCompletionActionFrame<TValue, TStackFrame> : ContinuationFrame<TValue, TStackFrame>
    where TValue : class
{
    public TaskCompletionActionFrame(
        [CanBeNull] IStackFrame<TStackFrame> frame,
        [NotNull] TaskPromiseCompletionFrame<TValue, TStackFrame> promiseCompletionFrame
    ) : base(frame) {
        CompletionFrame = promiseCompletionFrame;
    }

    [NotNull]
    public TaskPromiseCompletionFrame<TValue, TStackFrame> CompletionFrame { get; }

    public override AsyncInfrastructureFrame<TValue, TStackFrame> Next => CompletionFrame;

    public override void Visit(AsyncInfrastructureFrameVisitor<TValue, TStackFrame> visitor) => visitor.Visit(this);
}
