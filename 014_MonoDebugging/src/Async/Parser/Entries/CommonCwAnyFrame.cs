/*
 * Holds what follows once a ContinueWhenAny-style completion fires, mirroring the ContinueWhenAll
 * frame. The target is either absent, built through Empty, or a task completion action wrapping a
 * continuation frame. Next returns that continuation for visitors, and null otherwise.
 */
using System.Threading.Tasks;

using Mono.Debugging.Backend.CallStacks;

using JetBrains.Annotations;

namespace Mono.Debugging.Async.Parser.Entries
{
  /// <summary>
  ///   Represents a completion of Task.ContinueWhenAny
  /// </summary>
  public sealed class CommonCwAnyFrame<TValue, TStackFrame> : AsyncInfrastructureFrame<TValue, TStackFrame>
    where TValue : class
  {
    /// <summary>
    /// Private so instances come only from the two factories; target is null only when built
    /// through Empty.
    /// </summary>
    private CommonCwAnyFrame([CanBeNull] IStackFrame<TStackFrame> frame, [CanBeNull] CommonCwAnyTarget target)
      : base(frame)
    {
      Target = target;
    }

    [CanBeNull]
    public CommonCwAnyTarget Target { get; }

    /// <summary>
    /// Any target other than TaskCompletionActionTarget, including null, yields a null Next, which
    /// ends a visitor's walk at this frame.
    /// </summary>
    public override AsyncInfrastructureFrame<TValue, TStackFrame> Next =>
      (Target as TaskCompletionActionTarget)?.TaskCompletionActionFrame;

    public override void Visit(AsyncInfrastructureFrameVisitor<TValue, TStackFrame> visitor)
    {
      visitor.Visit(this);
    }

    /// <summary>
    /// For completions with no known continuation; the frame is still visited but has no successor.
    /// </summary>
    public static CommonCwAnyFrame<TValue, TStackFrame> Empty([CanBeNull] IStackFrame<TStackFrame> frame)
    {
      return new CommonCwAnyFrame<TValue, TStackFrame>(frame, null);
    }

    /// <summary>
    /// Wraps the continuation so Next can reach it; with the NotNull contract honoured, Next is
    /// non-null for frames built this way.
    /// </summary>
    public static CommonCwAnyFrame<TValue, TStackFrame> TaskCompletionAction(
      [CanBeNull] IStackFrame<TStackFrame>      frame,
      [NotNull]   ContinuationFrame<TValue, TStackFrame> taskCompletionAction)
    {
      return new CommonCwAnyFrame<TValue, TStackFrame>(frame, new TaskCompletionActionTarget(taskCompletionAction));
    }

    /// <summary>
    /// Abstract base record for target kinds; TaskCompletionActionTarget is the only one defined
    /// here.
    /// </summary>
    public abstract record CommonCwAnyTarget;

    /// <remarks>
    ///   See <see cref="TaskContinuationOptions.OnlyOnRanToCompletion" /> for a reference.
    /// </remarks>
    public sealed record TaskCompletionActionTarget([NotNull] ContinuationFrame<TValue, TStackFrame>
                                                      TaskCompletionActionFrame) : CommonCwAnyTarget;
  }
}
