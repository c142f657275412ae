/*
 * Models the point where an async method builder completes, linking onward to the task promise
 * completion it triggers, and supports copying itself onto a different stack frame.
 */
using Mono.Debugging.Backend.CallStacks;

using JetBrains.Annotations;

namespace Mono.Debugging.Async.Parser.Entries
{
  public sealed class AsyncMethodBuilderCompletionFrame<TValue, TStackFrame> :
    PromiseCompletionFrame<TValue, TStackFrame>
      where TValue : class
  {
    public AsyncMethodBuilderCompletionFrame([CanBeNull] IStackFrame<TStackFrame> frame,
                                             [CanBeNull] TaskPromiseCompletionFrame<TValue, TStackFrame> taskPromiseFrame)
      : base(frame)
    {
      CompletionFrame = taskPromiseFrame;
    }

    public TaskPromiseCompletionFrame<TValue, TStackFrame> CompletionFrame { get; }

    /// <summary>
    /// The chain continues into the promise completion; if none was supplied, Next is null and a
    /// visitor's walk ends here.
    /// </summary>
    public override AsyncInfrastructureFrame<TValue, TStackFrame> Next => CompletionFrame;

    public override void Visit(AsyncInfrastructureFrameVisitor<TValue, TStackFrame> visitor)
    {
      visitor.Visit(this);
    }

    /// <summary>
    /// Returns a new instance instead of changing this one; passing null keeps the current Frame,
    /// so Rebase(null) gives an equal copy with the same CompletionFrame.
    /// </summary>
    public AsyncMethodBuilderCompletionFrame<TValue, TStackFrame> Rebase([CanBeNull] IStackFrame<TStackFrame> frame)
    {
      return new AsyncMethodBuilderCompletionFrame<TValue, TStackFrame>(frame ?? Frame, CompletionFrame);
    }
  }
}
