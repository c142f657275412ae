/*
 * Stores an optional stack frame and an optional target: either a task-wait frame or a
 * continuation frame. `Next` returns whichever frame the target holds. `Empty` has no target and
 * so ends the chain. `Rebase` replaces only the stack frame and keeps the target.
 */
using JetBrains.Annotations;
using Mono.Debugging.Backend.CallStacks;

namespace Mono.Debugging.Async.Parser.Entries;

public sealed class TaskWaitAnyFrame<TValue, TStackFrame> : AsyncInfrastructureFrame<TValue, TStackFrame>
  where TValue : class
{
  private TaskWaitAnyFrame(
    [CanBeNull] IStackFrame<TStackFrame> frame,
    [CanBeNull] TaskWaitAnyTarget target) : base(frame)
  {
    Target = target;
  }

  [CanBeNull]
  public TaskWaitAnyTarget Target { get; }

  /// <summary>
  /// Each target case yields its wrapped frame; a null target gives null.
  /// </summary>
  public override AsyncInfrastructureFrame<TValue, TStackFrame> Next =>
    Target switch
    {
      WaitTarget(var waitFrame) => waitFrame,
      ContinuationTarget(var continuationFrame) => continuationFrame,
      _ => null
    };

  public override void Visit(AsyncInfrastructureFrameVisitor<TValue, TStackFrame> visitor) => visitor.Visit(this);

  public static TaskWaitAnyFrame<TValue, TStackFrame> Empty([CanBeNull] IStackFrame<TStackFrame> frame) =>
    new(frame, null);

  public static TaskWaitAnyFrame<TValue, TStackFrame> Wait(
    [CanBeNull] IStackFrame<TStackFrame> frame, [NotNull] TaskWaitFrame<TValue, TStackFrame> wait) =>
    new(frame, new WaitTarget(wait));

  public static TaskWaitAnyFrame<TValue, TStackFrame> Continuation(
    [CanBeNull] IStackFrame<TStackFrame> frame, [NotNull] ContinuationFrame<TValue, TStackFrame> continuation) =>
    new(frame, new ContinuationTarget(continuation));

  /// <summary>
  /// A null argument keeps the current `Frame`. Unlike the wait-all frame, no link back to the
  /// earlier instance is kept.
  /// </summary>
  public TaskWaitAnyFrame<TValue, TStackFrame> Rebase([CanBeNull] IStackFrame<TStackFrame> frame) =>
    new(frame ?? Frame, Target);

  public abstract record TaskWaitAnyTarget;

  public sealed record WaitTarget([NotNull] TaskWaitFrame<TValue, TStackFrame> WaitFrame) : TaskWaitAnyTarget;

  public sealed record ContinuationTarget([NotNull] ContinuationFrame<TValue, TStackFrame> ContinuationFrame)
    : TaskWaitAnyTarget;
}
