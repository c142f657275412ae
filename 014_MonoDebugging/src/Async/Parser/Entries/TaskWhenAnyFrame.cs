/*
 * Represents one link in a chain of async infrastructure frames, pairing an optional stack frame
 * with an optional target that says where the chain goes next. Instances are made only through the
 * static factories, which choose the target variant, and Rebase copies the target onto another
 * stack frame. Next turns the target into the following frame, so calling Next frame after frame
 * walks the chain.
 */
using Mono.Debugging.Backend.CallStacks;
using JetBrains.Annotations;

namespace Mono.Debugging.Async.Parser.Entries;

public sealed class TaskWhenAnyFrame<TValue, TStackFrame> : AsyncInfrastructureFrame<TValue, TStackFrame> where TValue : class
{
    private TaskWhenAnyFrame([CanBeNull] IStackFrame<TStackFrame> frame, [CanBeNull] TaskWhenAnyTarget target) : base(frame)
    {
        Target = target;
    }

    [CanBeNull]
    public TaskWhenAnyTarget Target { get; }

    /// <summary>
    /// A continuation target yields its continuation frame and a common target yields its frame. A
    /// null target, as set by Empty, yields null and ends the chain.
    /// </summary>
    public override AsyncInfrastructureFrame<TValue, TStackFrame> Next => Target switch
    {
        ContinuationTarget { ContinuationFrame: var value } => value,
        CommonCwAnyTarget { CommonCwAnyFrame: var value } => value,
        _ => null
    };

    public override void Visit(AsyncInfrastructureFrameVisitor<TValue, TStackFrame> visitor)
    {
        // Overload resolution picks the visitor method for this concrete type, so the visitor gets
        // the exact frame kind without casting.
        visitor.Visit(this);
    }

    public static TaskWhenAnyFrame<TValue, TStackFrame> Empty([CanBeNull] IStackFrame<TStackFrame> frame)
    {
        return new TaskWhenAnyFrame<TValue, TStackFrame>(frame, null);
    }

    public static TaskWhenAnyFrame<TValue, TStackFrame> Continuation([CanBeNull] IStackFrame<TStackFrame> frame, [NotNull] ContinuationFrame<TValue, TStackFrame> continuation)
    {
        return new TaskWhenAnyFrame<TValue, TStackFrame>(frame, new ContinuationTarget(continuation));
    }

    public static TaskWhenAnyFrame<TValue, TStackFrame> CommonCwAny([CanBeNull] IStackFrame<TStackFrame> frame, [NotNull] CommonCwAnyFrame<TValue, TStackFrame> commonCwAny)
    {
        return new TaskWhenAnyFrame<TValue, TStackFrame>(frame, new CommonCwAnyTarget(commonCwAny));
    }

    public TaskWhenAnyFrame<TValue, TStackFrame> Rebase([CanBeNull] IStackFrame<TStackFrame> frame)
    {
        // A null argument keeps the current Frame, so Rebase(null) gives an equal copy; the same
        // target record instance is carried over.
        return new TaskWhenAnyFrame<TValue, TStackFrame>(frame ?? Frame, Target);
    }

    /// <summary>
    /// Next handles only the two sealed records below, so any new subtype needs its own case there
    /// or it ends the chain.
    /// </summary>
    public abstract record TaskWhenAnyTarget
    {

    }

    public sealed record ContinuationTarget([NotNull] ContinuationFrame<TValue, TStackFrame> ContinuationFrame) : TaskWhenAnyTarget
    {

    }

    public sealed record CommonCwAnyTarget([NotNull] CommonCwAnyFrame<TValue, TStackFrame> CommonCwAnyFrame) : TaskWhenAnyTarget
    {

    }
}
