/*
 * Models a Task.WhenAll point in the async infrastructure frame chain. An optional continuation
 * target supplies Next, and visitors dispatch through Visit. Empty and Continuation build
 * instances.
 */
#nullable enable

using Mono.Debugging.Backend.CallStacks;

using JetBrains.Annotations;

namespace Mono.Debugging.Async.Parser.Entries;

public sealed class TaskWhenAllFrame<TValue, TStackFrame> : AsyncInfrastructureFrame<TValue, TStackFrame>
  where TValue : class
{
  private TaskWhenAllFrame(
    [CanBeNull] IStackFrame<TStackFrame> frame,
    [CanBeNull] TaskWhenAllTarget target) : base(frame)
  {
    Target = target;
  }

  [CanBeNull]
  public TaskWhenAllTarget Target { get; }

  /// <summary>
  /// Only a continuation target continues the chain, and an empty frame yields null.
  /// </summary>
  public override AsyncInfrastructureFrame<TValue, TStackFrame>? Next => Target switch
  {
    ContinuationTarget continuation => continuation.ContinuationFrame,
    _ => null
  };

  public override void Visit(AsyncInfrastructureFrameVisitor<TValue, TStackFrame> visitor) => visitor.Visit(this);

  public static TaskWhenAllFrame<TValue, TStackFrame> Empty([CanBeNull] IStackFrame<TStackFrame> frame) => new(frame, null);

  public static TaskWhenAllFrame<TValue, TStackFrame> Continuation(
    [CanBeNull] IStackFrame<TStackFrame> frame,
    [NotNull] ContinuationFrame<TValue, TStackFrame> continuation) => new(frame, new ContinuationTarget(continuation));

  /// <summary>
  /// Swaps only the stack frame, where null keeps the current one, and keeps Target. Unlike the
  /// task-wait frame, it keeps no link to the previous instance.
  /// </summary>
  public TaskWhenAllFrame<TValue, TStackFrame> Rebase([CanBeNull] IStackFrame<TStackFrame> frame) =>
    new(frame ?? Frame, Target);

  public abstract record TaskWhenAllTarget;

  public sealed record ContinuationTarget(
    [NotNull] ContinuationFrame<TValue, TStackFrame> ContinuationFrame) : TaskWhenAllTarget;
}
