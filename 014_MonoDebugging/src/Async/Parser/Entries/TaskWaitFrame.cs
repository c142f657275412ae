/*
 * Models a task-wait point in a chain of async infrastructure frames. It holds an optional stack
 * frame, an optional target that leads to the next frame, and an optional link to a more specific
 * wait frame. The factory methods build an empty frame or one aimed at an
 * execute-with-thread-local or spin-then-blocking-wait frame. Rebase stacks the current instance
 * under a new stack frame. GetTask walks those links looking for a task decorator before reading
 * the frame's own this value.
 */
#nullable enable

using Mono.Debugging.Backend.CallStacks;
using Mono.Debugging.Backend.Values;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Backend.Values.ValueRoles.Typed.Decorators.Task;
using Mono.Debugging.Client.Values.Render;
using JetBrains.Annotations;

namespace Mono.Debugging.Async.Parser.Entries;

public sealed class TaskWaitFrame<TValue, TStackFrame> : AsyncInfrastructureFrame<TValue, TStackFrame>
  where TValue : class
{
  private TaskWaitFrame(
    [CanBeNull] IStackFrame<TStackFrame> frame,
    [CanBeNull] TaskWaitTarget target,
    [CanBeNull] TaskWaitFrame<TValue, TStackFrame> moreSpecificFrame) : base(frame)
  {
    Target = target;
    MoreSpecificFrame = moreSpecificFrame;
  }

  [CanBeNull]
  public TaskWaitTarget Target { get; }

  [CanBeNull]
  public TaskWaitFrame<TValue, TStackFrame> MoreSpecificFrame { get; }

  /// <summary>
  /// Next comes from the target's wrapped frame, so an empty frame (Target null) or any other
  /// target type ends the chain with null.
  /// </summary>
  public override AsyncInfrastructureFrame<TValue, TStackFrame>? Next => Target switch
  {
    ExecuteWithThreadLocalTarget executeWithThreadLocal => executeWithThreadLocal.ExecuteWithThreadLocalFrame,
    SpinThenBlockingWaitTarget spinThenBlockingWait => spinThenBlockingWait.SpinThenBlockingWaitFrame,
    _ => null
  };

  public override void Visit(AsyncInfrastructureFrameVisitor<TValue, TStackFrame> visitor) => visitor.Visit(this);

  public static TaskWaitFrame<TValue, TStackFrame> Empty([CanBeNull] IStackFrame<TStackFrame> frame) =>
    new(frame, null, null);

  public static TaskWaitFrame<TValue, TStackFrame> ExecuteWithThreadLocal(
    [CanBeNull] IStackFrame<TStackFrame> frame,
    [NotNull] ExecuteWithThreadLocalFrame<TValue, TStackFrame> executeWithThreadLocal) =>
    new(frame, new ExecuteWithThreadLocalTarget(executeWithThreadLocal), null);

  public static TaskWaitFrame<TValue, TStackFrame> SpinThenBlockingWait(
    [CanBeNull] IStackFrame<TStackFrame> frame,
    [NotNull] SpinThenBlockingWaitFrame<TValue, TStackFrame> spinThenBlockingWait) =>
    new(frame, new SpinThenBlockingWaitTarget(spinThenBlockingWait), null);

  /// <summary>
  /// The new instance keeps the same Target and records this instance as MoreSpecificFrame, and a
  /// null argument reuses the existing Frame. Example: if A is rebased to B and B to C, GetTask on
  /// C asks B, which asks A first, so A's task wins whenever A has one.
  /// </summary>
  public TaskWaitFrame<TValue, TStackFrame> Rebase([CanBeNull] IStackFrame<TStackFrame> frame) =>
    new(
      frame ?? Frame,
      Target,
      this);

  /// <summary>
  /// Next chooses the following frame by matching on the concrete subtype of this record.
  /// </summary>
  public abstract record TaskWaitTarget;

  public sealed record ExecuteWithThreadLocalTarget(
    [NotNull] ExecuteWithThreadLocalFrame<TValue, TStackFrame> ExecuteWithThreadLocalFrame) : TaskWaitTarget;

  public sealed record SpinThenBlockingWaitTarget(
    [NotNull] SpinThenBlockingWaitFrame<TValue, TStackFrame> SpinThenBlockingWaitFrame) : TaskWaitTarget;

  [CanBeNull]
  public TaskDecorator<TValue>? GetTask([NotNull] IPresentationOptions options)
  {
    // There is a more specific task in this synchronization point which takes
    // priority over the task in the executing frame. So if it has a task, use
    // it...
    var taskFromSubsequentFrame = MoreSpecificFrame?.GetTask(options);
    return taskFromSubsequentFrame != null
      ? taskFromSubsequentFrame
      // ...otherwise, attempt to find the task in this frame.
      : GetTaskFromCurrentFrame(options);
  }

  /// <summary>
  /// Yields null when there is no frame or its this value is not an IValue&lt;TValue&gt;. Otherwise
  /// the value reference goes through AsTaskSafeNoThrow and its result, null or not, is returned
  /// unchanged.
  /// </summary>
  [CanBeNull]
  private TaskDecorator<TValue> GetTaskFromCurrentFrame(
    [NotNull] IPresentationOptions options) =>
    Frame?.GetThis(options) is not IValue<TValue> valueReference
      ? null
      : valueReference.ValueReference.AsTaskSafeNoThrow(options);
}
