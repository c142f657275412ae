/*
 * Represents a frame whose this value can be read as a task, with an optional target that names
 * the helper frame it leads to: either an ExecuteWithThreadLocal frame or a SpinThenBlockingWait
 * frame. The constructor is private, so instances come only from the three static factories and
 * from Rebase. Rebase stores the old instance as MoreSpecificFrame, which forms a chain. GetTask
 * searches that chain from the first instance outward before it falls back to reading this from
 * its own frame.
 */
using JetBrains.Annotations;
using Mono.Debugging.Backend.CallStacks;
using Mono.Debugging.Backend.Values;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Backend.Values.ValueRoles.Typed.Decorators.Task;
using Mono.Debugging.Client.Values.Render;

// MelbeTra disable CheckNamespace

namespace Mono.Debugging.Async.Parser.Entries;

public sealed class RunSynchronouslyFrame<TValue, TStackFrame> : AsyncInfrastructureFrame<TValue, TStackFrame>
    where TValue : class
{
    private RunSynchronouslyFrame(
        [CanBeNull] IStackFrame<TStackFrame> frame,
        [CanBeNull] RunSynchronouslyTarget target,
        [CanBeNull] RunSynchronouslyFrame<TValue, TStackFrame> moreSpecificFrame
    ) : base(frame) {
        Target = target;
        MoreSpecificFrame = moreSpecificFrame;
    }
    
    /// <summary>
    /// Next maps each of the two known subtypes to its frame, and maps anything else, including a
    /// null Target, to null.
    /// </summary>
    public abstract record RunSynchronouslyTarget;

    public sealed record ExecuteWithThreadLocalTarget([NotNull] ExecuteWithThreadLocalFrame<TValue, TStackFrame> ExecuteWithThreadLocalFrame) : RunSynchronouslyTarget;

    public sealed record SpinThenBlockingWaitTarget([NotNull] SpinThenBlockingWaitFrame<TValue, TStackFrame> SpinThenBlockingWaitFrame) : RunSynchronouslyTarget;
    
    [CanBeNull] public RunSynchronouslyTarget Target { get; }

    /// <summary>
    /// Only Rebase sets this, to the instance it was called on, so repeated rebasing builds a chain
    /// back to the frame created by a factory.
    /// </summary>
    [CanBeNull] public RunSynchronouslyFrame<TValue, TStackFrame> MoreSpecificFrame { get; }

    public override AsyncInfrastructureFrame<TValue, TStackFrame> Next =>
        Target switch {
            ExecuteWithThreadLocalTarget executeWithThreadLocal => executeWithThreadLocal.ExecuteWithThreadLocalFrame,
            SpinThenBlockingWaitTarget spinThenBlockingWait => spinThenBlockingWait.SpinThenBlockingWaitFrame,
            _ => null
        };

    public override void Visit(AsyncInfrastructureFrameVisitor<TValue, TStackFrame> visitor) => visitor.Visit(this);

    /// <summary>
    /// With no target, Next is null.
    /// </summary>
    public static RunSynchronouslyFrame<TValue, TStackFrame> Empty(
        [CanBeNull] IStackFrame<TStackFrame> frame
    ) => new(frame, null, null);

    public static RunSynchronouslyFrame<TValue, TStackFrame> ExecuteWithThreadLocal(
        [CanBeNull] IStackFrame<TStackFrame> frame,
        [NotNull] ExecuteWithThreadLocalFrame<TValue, TStackFrame> executeWithThreadLocal
    ) => new(frame, new ExecuteWithThreadLocalTarget(executeWithThreadLocal), null);

    public static RunSynchronouslyFrame<TValue, TStackFrame> SpinThenBlockingWait(
        [CanBeNull] IStackFrame<TStackFrame> frame,
        [NotNull] SpinThenBlockingWaitFrame<TValue, TStackFrame> spinThenBlockingWait
    ) => new(frame, new SpinThenBlockingWaitTarget(spinThenBlockingWait), null);

    /// <summary>
    /// The new instance keeps Target, so Next does not change; a null argument keeps the current
    /// stack frame.
    /// </summary>
    public RunSynchronouslyFrame<TValue, TStackFrame> Rebase(
        [CanBeNull] IStackFrame<TStackFrame> frame
    ) => new(frame ?? Frame, Target, this);

    /// <summary>
    /// Recurses through MoreSpecificFrame first. For A rebased into B, B.GetTask asks A, and A
    /// reads its own this; B reads its own this only when A yields null.
    /// </summary>
    [CanBeNull]
    public TaskDecorator<TValue> GetTask(
        [NotNull] IPresentationOptions options
    ) => MoreSpecificFrame?.GetTask(options) is { } res
         ? res
         : GetTaskFromCurrentFrame(options);

    [CanBeNull]
    private TaskDecorator<TValue> GetTaskFromCurrentFrame(
        [NotNull] IPresentationOptions options
    ) {
        var @this = Frame?.GetThis(options) as IValue<TValue>;
        return @this?.ValueReference.AsTaskSafeNoThrow(options);
    }
}
