/*
 * Holds what follows once a ContinueWhenAll-style completion fires. The target is either absent,
 * built through Empty, or a task completion action wrapping a continuation frame, built through
 * TaskCompletionAction. Next exposes that continuation so visitors can keep walking, and yields
 * null when there is no target.
 */
using System.Threading.Tasks;

using Mono.Debugging.Backend.CallStacks;

using JetBrains.Annotations;

namespace Mono.Debugging.Async.Parser.Entries
{
  /// <summary>
  ///   Represents a completion of Task.ContinueWhenAll
  /// </summary>
  public sealed class CommonCwAllFrame<TValue, TStackFrame> : AsyncInfrastructureFrame<TValue, TStackFrame>
    where TValue : class
  {
    /// <summary>
    /// Private so instances come only from the two factories; target is null only when built
    /// through Empty.
    /// </summary>
    private CommonCwAllFrame([CanBeNull] IStackFrame<TStackFrame> frame,
                             [CanBeNull] CommonCwAllTarget        target)
      : base(frame)
    {
      Target = target;
    }

    [CanBeNull]
    public CommonCwAllTarget Target { get; }

    /// <summary>
    /// The pattern match means any target other than TaskCompletionActionTarget, including null,
    /// yields a null Next and ends the chain here.
    /// </summary>
    public override AsyncInfrastructureFrame<TValue, TStackFrame> Next =>
      (Target as TaskCompletionActionTarget)?.TaskCompletionActionFrame;

    public override void Visit(AsyncInfrastructureFrameVisitor<TValue, TStackFrame> visitor)
    {
      visitor.Visit(this);
    }

    /// <summary>
    /// Use when the completion has no known continuation; the frame is still visited but has no
    /// successor.
    /// </summary>
    public static CommonCwAllFrame<TValue, TStackFrame> Empty([CanBeNull] IStackFrame<TStackFrame> frame)
    {
      return new CommonCwAllFrame<TValue, TStackFrame>(frame, null);
    }

    /// <summary>
    /// Wraps the continuation in a TaskCompletionActionTarget so Next can reach it; the NotNull
    /// contract keeps that Next non-null for frames built here.
    /// </summary>
    public static CommonCwAllFrame<TValue, TStackFrame> TaskCompletionAction(
      [CanBeNull] IStackFrame<TStackFrame>      frame,
      [NotNull]   ContinuationFrame<TValue, TStackFrame> taskCompletionAction)
    {
      return new CommonCwAllFrame<TValue, TStackFrame>(frame, new TaskCompletionActionTarget(taskCompletionAction));
    }

    /// <summary>
    /// Abstract base so Target can hold further kinds of target records; only
    /// TaskCompletionActionTarget is defined in this class.
    /// </summary>
    public abstract record CommonCwAllTarget;

    /// <remarks>
    ///   See <see cref="TaskContinuationOptions.OnlyOnRanToCompletion" /> for a reference.
    /// </remarks>
    public sealed record TaskCompletionActionTarget([NotNull] ContinuationFrame<TValue, TStackFrame>
                                                      TaskCompletionActionFrame) : CommonCwAllTarget;
  }
}
