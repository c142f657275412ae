/*
 * Builds the async-stack entry for a frame that the classifier marks as a state machine's
 * MoveNext. BuildPlan resolves the state machine once, taking it from the incoming payload when a
 * caller already found it, or else reading it from the frame's `this`. It then maps results from
 * three completion processors into active or completed MoveNext frames. FromTaskCompletion decides
 * between the two by checking whether the machine has finished and whether the completed task is
 * the machine's own builder task.
 */
using JetBrains.Annotations;
using Mono.Debugging.Async.Parser.Entries;
using Mono.Debugging.Async.Parser.Processors.Base;
using Mono.Debugging.Async.Parser.Processors.Plan;
using Mono.Debugging.Autofac;
using Mono.Debugging.Backend.CallStacks;
using Mono.Debugging.Backend.Values;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Backend.Values.ValueRoles;
using Mono.Debugging.Backend.Values.ValueRoles.Typed.Decorators;
using Mono.Debugging.Backend.Values.ValueRoles.Typed.Decorators.Task;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.DebuggerOptions;
using Mono.Debugging.Client.Values;

namespace Mono.Debugging.Async.Parser.Processors;

[DebuggerSessionComponent]
internal sealed class MoveNextProcessor<TValue, TStackFrame>
  : AsyncFramesProcessorBase<
      StateMachineMoveNextFrame<TValue, TStackFrame>, TValue, TStackFrame
    >, IMoveNextProcessor<TValue, TStackFrame>
  where TValue : class
{
  public override bool Matches(
    IAsyncFramesClassifier classifier,
    IStackFrame<TStackFrame> frame
  ) => classifier.IsStateMachineMoveNext(frame);

  protected override ProcessorPlan<TValue, TStackFrame> BuildPlan(
    AsyncStackParsingContext<TValue, TStackFrame> context,
    IStackFrame<TStackFrame> frame,
    ProcessorPayload<TValue, TStackFrame> payload
  )
  {
    // A payload state machine, as passed by MoveNextRunnerRunProcessor, skips re-reading `this`
    // from the frame.
    var stateMachine = payload.StateMachine ?? GetStateMachine(context, frame);
    // The Create factory yields an active frame with no child. Task-completion children go through
    // FromTaskCompletion, and completion-source children are always active. Any other child is
    // wrapped as active.
    return ProcessorPlan.Create(
        () => StateMachineMoveNextFrame<TValue, TStackFrame>.Active(frame, stateMachine)
      )
      .To(
        context.Registry.AsyncMethodBuilderCompletionProcessor,
        completion => FromTaskCompletion(completion, stateMachine, frame)
      )
      .To(
        context.Registry.TaskCompletionSourceCompletionProcessor,
        completion => FromNotMineTaskCompletion(completion, stateMachine, frame)
      )
      .To(
        context.Registry.TaskPromiseCompletionProcessor,
        completion => FromTaskCompletion(completion, stateMachine, frame)
      )
      .Fallback(child => StateMachineMoveNextFrame<TValue, TStackFrame>.Active(frame, stateMachine, child))
      .Build();
  }

  /// <summary>
  /// Returns null when the frame is null, its `this` is not an IValue, or no primary role can be
  /// read.
  /// </summary>
  [CanBeNull]
  private static AsyncStateMachineDecorator<TValue> GetStateMachine(
    [NotNull] AsyncStackParsingContext<TValue, TStackFrame> context,
    [CanBeNull] IStackFrame<TStackFrame> stackFrame
  )
  {
    if (stackFrame == null)
    {
      return null;
    }

    // Compiler-generated members are switched on for these evaluations, so the state machine's
    // generated fields can be read.
    var evalOptions = context.Options.CloneWith(x => { x.ShowCompilerGeneratedMembers = true; });
    if (stackFrame.GetThis(evalOptions) is not IValue<TValue> thisValue)
    {
      return null;
    }

    var primaryRole = thisValue.GetPrimaryRoleNoThrow(evalOptions);
    if (primaryRole == null)
    {
      return null;
    }

    // For a pointer-like `this`, the referenced value is used as the state machine, not the
    // pointer itself.
    if (primaryRole is IPointerLikeValueRole<TValue> pointerRole)
    {
      return pointerRole.UnderlyingValueReference.AsStateMachineSafe(evalOptions);
    }

    return thisValue.ValueReference.AsStateMachineSafe(evalOptions);
  }

  /// <summary>
  /// Completions from a source the machine does not own never mark it completed, so the frame stays
  /// active.
  /// </summary>
  private static StateMachineMoveNextFrame<TValue, TStackFrame> FromNotMineTaskCompletion(
    [NotNull] PromiseCompletionFrame<TValue, TStackFrame> completion,
    [CanBeNull] AsyncStateMachineDecorator<TValue> stateMachine,
    [CanBeNull] IStackFrame<TStackFrame> frame
  )
  {
    return StateMachineMoveNextFrame<TValue, TStackFrame>.Active(frame, stateMachine, completion);
  }

  /// <summary>
  /// A machine that still runs is active. Otherwise its builder task is compared by id with the
  /// completed task. For example, ids 7 and 7 give Completed, while 7 and 9 give Active because
  /// another task finished.
  /// </summary>
  private static StateMachineMoveNextFrame<TValue, TStackFrame> FromTaskCompletion(
    [NotNull] PromiseCompletionFrame<TValue, TStackFrame> completion,
    [CanBeNull] AsyncStateMachineDecorator<TValue> stateMachine,
    [CanBeNull] IStackFrame<TStackFrame> frame
  )
  {
    if (stateMachine != null && !stateMachine.IsFinished())
    {
      return StateMachineMoveNextFrame<TValue, TStackFrame>.Active(frame, stateMachine, completion);
    }

    var originTask = stateMachine?.GetBuilder()?.GetTask();
    var calledTask = (completion switch
    {
      AsyncMethodBuilderCompletionFrame<TValue, TStackFrame> asyncCompletion =>
        asyncCompletion.CompletionFrame?.Task,

      TaskCompletionSourceCompletionFrame<TValue, TStackFrame> legacyCompletion =>
        legacyCompletion.CompletionFrame?.Task,

      TaskPromiseCompletionFrame<TValue, TStackFrame> taskCompletion =>
        taskCompletion.Task,

      _ => null
    });
    if (originTask != null && calledTask != null)
    {
      if (originTask.GetId() == calledTask.GetId())
      {
        return StateMachineMoveNextFrame<TValue, TStackFrame>.Completed(frame, stateMachine, completion);
      }

      return StateMachineMoveNextFrame<TValue, TStackFrame>.Active(frame, stateMachine, completion);
    }

    // When either task cannot be read, including a null state machine, the frame counts as
    // completed.
    return StateMachineMoveNextFrame<TValue, TStackFrame>.Completed(frame, stateMachine, completion);
  }
}
