/*
 * Wraps an optional call-stack frame together with an optional target that names the next
 * infrastructure frame in the chain. The target is either a schedule-and-start frame or any other
 * infrastructure frame. `Next` unwraps the target, `Rebase` swaps only the stack frame, and the
 * static factories choose which target kind is stored.
 */
using JetBrains.Annotations;
using Mono.Debugging.Backend.CallStacks;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Backend.Values.ValueRoles.Typed;

namespace Mono.Debugging.Async.Parser.Entries;

public sealed class TaskStartNewFrame<TValue, TStackFrame> : AsyncInfrastructureFrame<TValue, TStackFrame>
  where TValue : class
{
  private TaskStartNewFrame(
    [CanBeNull] IStackFrame<TStackFrame> frame,
    [CanBeNull] TaskStartNewTarget target) : base(frame)
  {
    Target = target;
  }

  [CanBeNull]
  public TaskStartNewTarget Target { get; }

  /// <summary>
  /// Unwraps whichever target record is stored; a null target, as built by `Empty`, gives null and
  /// ends the chain.
  /// </summary>
  public override AsyncInfrastructureFrame<TValue, TStackFrame> Next =>
    Target switch
    {
      ScheduleAndStartTarget(var scheduleAndStart) => scheduleAndStart,
      OtherTarget(var other) => other,
      _ => null
    };

  public override void Visit(AsyncInfrastructureFrameVisitor<TValue, TStackFrame> visitor) => visitor.Visit(this);


  /// <summary>
  /// A null argument keeps the current `Frame`, so rebasing with null only yields a copy; the same
  /// target instance is reused.
  /// </summary>
  public TaskStartNewFrame<TValue, TStackFrame> Rebase([CanBeNull] IStackFrame<TStackFrame> frame) =>
    new(frame ?? Frame, Target);

  public static TaskStartNewFrame<TValue, TStackFrame> FromScheduleAndStart(
    [CanBeNull] IStackFrame<TStackFrame> frame, [NotNull] TaskScheduleAndStartFrame<TValue, TStackFrame> next) =>
    new(frame, new ScheduleAndStartTarget(next));

  public static TaskStartNewFrame<TValue, TStackFrame> FromOther(
    [CanBeNull] IStackFrame<TStackFrame> frame, [NotNull] AsyncInfrastructureFrame<TValue, TStackFrame> next) =>
    new(frame, new OtherTarget(next));

  public static TaskStartNewFrame<TValue, TStackFrame> Empty([CanBeNull] IStackFrame<TStackFrame> frame = null) =>
    new(frame, null);

  /// <summary>
  /// The two sealed records below are the only target kinds; a new subclass would fall to the null
  /// case in `Next`.
  /// </summary>
  public abstract record TaskStartNewTarget;

  public sealed record OtherTarget([NotNull] AsyncInfrastructureFrame<TValue, TStackFrame> Other) : TaskStartNewTarget;

  public sealed record ScheduleAndStartTarget(
    [NotNull] TaskScheduleAndStartFrame<TValue, TStackFrame> ScheduleAndStart)
    : TaskStartNewTarget;
}
