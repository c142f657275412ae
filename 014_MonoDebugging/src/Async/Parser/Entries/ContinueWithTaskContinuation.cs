/*
 * Models a stack frame that belongs to a ContinueWith call as one node in a chain of async
 * infrastructure frames. A static factory decides what the call's continuation target is: no
 * target, an inlined task continuation frame, or a run-continuations frame. Next unwraps that
 * target to give the following frame in the chain. Visit hands this node to the visitor's overload
 * for its type.
 */
#nullable enable
namespace Mono.Debugging.Async.Parser.Entries;

using JetBrains.Annotations;
using Mono.Debugging.Backend.CallStacks;

/// <summary>
/// <code>
/// Some_Task
/// .ContinueWith(_ => ContinueWithCore) <-- this frame
/// .Wait
/// </code>
/// </summary>
public class ContinueWithTaskContinuation<TValue, TStackFrame> : ContinuationFrame<TValue, TStackFrame>
    where TValue : class
{
    /// <summary>
    /// Private, so a Target can only be set through the three factories below.
    /// </summary>
    private ContinueWithTaskContinuation(
        [CanBeNull] IStackFrame<TStackFrame> frame,
        [CanBeNull] ContinueWithTaskContinuationTarget target) : base(frame)
    {
        Target = target;
    }

    /// <summary>
    /// Target of .ContinueWith call.
    /// </summary>
    [CanBeNull]
    public ContinueWithTaskContinuationTarget Target { get; }

    /// <summary>
    /// Target stays null here, so Next returns null and the chain walk stops at this frame.
    /// </summary>
    public static ContinueWithTaskContinuation<TValue, TStackFrame> Empty([CanBeNull] IStackFrame<TStackFrame> frame)

        => new(frame, null);

    public static ContinueWithTaskContinuation<TValue, TStackFrame> Inline(
        [CanBeNull] IStackFrame<TStackFrame> frame,
        [NotNull] TaskContinuationFrame<TValue, TStackFrame> innerFrame)

        => new(frame, new InlineTarget(innerFrame));

    public static ContinueWithTaskContinuation<TValue, TStackFrame> RunContinuations(
        [CanBeNull] IStackFrame<TStackFrame> frame,
        [NotNull] RunContinuationsFrame<TValue, TStackFrame> runContinuations)

        => new(frame, new RunContinuationsTarget(runContinuations));

    /// <summary>
    /// Matches on the record type of Target; a null or any other target gives null. Example:
    /// Inline(frame, f).Next returns f.
    /// </summary>
    public override AsyncInfrastructureFrame<TValue, TStackFrame>? Next => Target switch
    {
        InlineTarget { InnerFrame: var inner } => inner,
        RunContinuationsTarget { RunContinuationsFrame: var inner } => inner,
        _ => null
    };

    /// <summary>
    /// Double dispatch, so the visitor runs its overload for this exact type.
    /// </summary>
    public override void Visit(AsyncInfrastructureFrameVisitor<TValue, TStackFrame> visitor)

        => visitor.Visit(this);

    /// <summary> Reference to continuation that .ContinueWith call was pointing to </summary>
    [UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
    public abstract record ContinueWithTaskContinuationTarget;

    /// <summary>
    /// ContinueWithCore method is inlined and called right after ContinueWith
    /// </summary>
    [UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
    public sealed record InlineTarget([NotNull] TaskContinuationFrame<TValue, TStackFrame> InnerFrame)
        : ContinueWithTaskContinuationTarget;

    /// <summary>
    /// ContinueWithCore is modeled after TaskContinuation and evaluates on ThreadPool
    /// </summary>
    [UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
    public sealed record RunContinuationsTarget([NotNull] RunContinuationsFrame<TValue, TStackFrame> RunContinuationsFrame)
        : ContinueWithTaskContinuationTarget;
}
