#nullable enable
namespace Mono.Debugging.Async.Parser.Entries;

using JetBrains.Annotations;
using Backend.CallStacks;
using Backend.Values;
using Backend.Values.ValueRoles.Typed.Decorators.Task;

/// <summary>
/// Executes a delegate (e.g. Task Scheduler, Action). <br/>
///
/// <i/> - Some of the ExecuteEntry*() runtime methods often omitted in stacks. Which is annoying for stack parse. <br/>
/// <i/> - Also some of those methods are tail-call into target delegate, so it can't be used to determine actual delegate target. <br/>
/// ┊
/// ┊<code>
/// TaskScheduler.Run
/// ┊ ExecuteEntry*
/// ┊ ┊ Action() <-- delegate invocation
/// ┊ ┊ Task.SetNotificationForWaitCompletion
/// ┊ ┊ ┊ TaskContinuation.Run
/// ┊ ┊ ┊ ...
///
/// TaskScheduler.Run
/// Task._ExecuteEntry*
/// ┊ ┊ Action()
/// ┊ ┊ Task.SetNotificationForWaitCompletion
/// ┊ ┊ ┊ ContextCallback
/// ┊ ┊ ┊ ...
/// </code>
/// </summary>
public sealed class ExecuteWithThreadLocalFrame<TValue, TStackFrame>(
    [CanBeNull] IStackFrame<TStackFrame> frame,
    [CanBeNull] TaskDecorator<TValue> task,
    [CanBeNull] ExecuteWithThreadLocalTarget target)
    : AsyncInfrastructureFrame<TValue, TStackFrame>(frame)
    where TValue : class
{
    [CanBeNull]
    public TaskDecorator<TValue>? Task { get; } = task;

    /// <summary>
    /// This can hold null when the frame was built through Empty, even though the type is not
    /// marked nullable.
    /// </summary>
    public ExecuteWithThreadLocalTarget Target { get; } = target;

    /// <summary>
    /// Each target kind stores its successor under a different member, so all three are mapped
    /// here. A null target from Empty, or any other target type, yields null and ends the chain.
    /// </summary>
    public override AsyncInfrastructureFrame<TValue, TStackFrame>? Next => Target switch
    {
        TaskActionTarget<TValue, TStackFrame> { Next: var next } => next,
        RunContinuationsTarget<TValue, TStackFrame> { RunContinuations: var next } => next,
        UnresolvedTaskActionTarget<TValue, TStackFrame> { Next: var next } => next,
        _ => null
    };

    public override void Visit(AsyncInfrastructureFrameVisitor<TValue, TStackFrame> visitor)

        => visitor.Visit(this);

    /// <summary>
    /// Use this when the delegate frame was not identified. The task is still kept so the frame can
    /// show it.
    /// </summary>
    public static ExecuteWithThreadLocalFrame<TValue, TStackFrame> Empty(
        [CanBeNull] IStackFrame<TStackFrame> frame,
        [CanBeNull] TaskDecorator<TValue>? task)

        => new(frame, task, null);

    /// <summary>
    /// The parsing context is captured in the target so the unwrapped action frame can be found
    /// lazily, only when it is first asked for.
    /// </summary>
    public static ExecuteWithThreadLocalFrame<TValue, TStackFrame> FromAction(
        [CanBeNull] IStackFrame<TStackFrame> frame,
        [CanBeNull] TaskDecorator<TValue>? task,
        [NotNull] IStackFrame<TStackFrame> actionFrame,
        [CanBeNull] AsyncInfrastructureFrame<TValue, TStackFrame>? next,
        [NotNull] AsyncStackParsingContext<TValue, TStackFrame> context)

        => new(frame, task, new TaskActionTarget<TValue, TStackFrame>(actionFrame, next, task, context));

    /// <summary>
    /// Use this when a closure hides the real continuation. The known next frame still keeps the
    /// chain going.
    /// </summary>
    public static ExecuteWithThreadLocalFrame<TValue, TStackFrame> FromUnresolvedAction(
        [CanBeNull] IStackFrame<TStackFrame> frame,
        [CanBeNull] TaskDecorator<TValue>? task,
        [CanBeNull] AsyncInfrastructureFrame<TValue, TStackFrame>? next)

        => new(frame, task, new UnresolvedTaskActionTarget<TValue, TStackFrame>(next, task));

    /// <summary>
    /// The worker thread ran task continuations rather than a user delegate, so the chain continues
    /// into the run-continuations frame.
    /// </summary>
    public static ExecuteWithThreadLocalFrame<TValue, TStackFrame> FromRunContinuations(
        [CanBeNull] IStackFrame<TStackFrame> frame,
        [CanBeNull] TaskDecorator<TValue>? task,
        [NotNull] RunContinuationsFrame<TValue, TStackFrame> continuation)

        => new(frame, task, new RunContinuationsTarget<TValue, TStackFrame>(continuation));
}

/// <summary>
/// The closed set of things the delegate execution can lead to. Next switches over these records.
/// </summary>
[UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
public abstract record ExecuteWithThreadLocalTarget;

[UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
public sealed record TaskActionTarget<TValue, TStackFrame>(
    [NotNull] IStackFrame<TStackFrame> ActionFrame,
    [CanBeNull] AsyncInfrastructureFrame<TValue, TStackFrame> Next,
    [CanBeNull] TaskDecorator<TValue> Task,
    [NotNull] AsyncStackParsingContext<TValue, TStackFrame> Context) : ExecuteWithThreadLocalTarget
    where TValue : class
{
    /// <summary>
    /// May return null if Task doesn't have an action (e.g. WhenAll, or task is not initialized yet).
    /// </summary>
    [CanBeNull]
    public IStackFrame<TStackFrame>? UnwrappedActionFrame => _unwrappedActionFrame ?? (_unwrappedActionFrame = FindUnwrappedActionFrame());

    /// <summary>
    /// This caches the found frame. A null result is not cached, so a failed search runs again on
    /// every access.
    /// </summary>
    private IStackFrame<TStackFrame>? _unwrappedActionFrame;

    /// <summary>
    /// The frame can have a different index than <see cref="ActionFrame"/>. E.g. when we have cross-module inlining.
    /// </summary>
    [CanBeNull]
    private IStackFrame<TStackFrame>? FindUnwrappedActionFrame()
    {
        // A delegate stored as the task's state object is preferred over the task's own action.
        // Either may be null, for example for WhenAll or a task that is not yet initialized.
        var action = Task?.GetStateObjectAsDelegate() ?? Task?.GetAction();

        // The first search matches the delegate, starting near ActionFrame.Index. If that finds
        // nothing, for example after cross-module inlining moved the frame, it falls back to
        // matching ActionFrame itself.
        var unwrapped = Context.AsyncActionResolver.FindFrame(Context.Classifier, action, Context.Frames, ActionFrame.Index)
                        ?? Context.AsyncActionResolver.FindFrame(Context.Classifier, ActionFrame, Context.Frames);

        return unwrapped;
    }
}

/// <summary>
/// Means that we don't deal with closures yet, and we cannot identify the actual continuation.
/// </summary>
[UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
public sealed record UnresolvedTaskActionTarget<TValue, TStackFrame>(
    [CanBeNull] AsyncInfrastructureFrame<TValue, TStackFrame> Next,
    [CanBeNull] TaskDecorator<TValue> Task) : ExecuteWithThreadLocalTarget
    where TValue : class;
