/*
 * Builds the entry for a frame that the classifier marks as a MoveNext runner's Run. It reads the
 * state machine from the runner referenced by the frame's `this`, unless the payload already
 * carries one. It then hands that machine in a payload both to a directly nested frame of the same
 * kind and to MoveNextProcessor. MoveNextProcessor uses the machine from the payload, so it does
 * not read the machine again.
 */
using JetBrains.Annotations;
using Mono.Debugging.Async.Parser.Entries;
using Mono.Debugging.Async.Parser.Processors.Base;
using Mono.Debugging.Async.Parser.Processors.Plan;
using Mono.Debugging.Autofac;
using Mono.Debugging.Backend.CallStacks;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Backend.Values.ValueRoles.Typed.Decorators;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.Client.Values.Roles.Typed;

namespace Mono.Debugging.Async.Parser.Processors;

[DebuggerSessionComponent]
internal sealed class MoveNextRunnerRunProcessor<TValue, TStackFrame>
  : AsyncFramesProcessorBase<
      StateMachineWrapperFrame<TValue, TStackFrame>, TValue, TStackFrame
    >, IStateMachineWrapperProcessor<TValue, TStackFrame>
  where TValue : class
{
  public override bool Matches(IAsyncFramesClassifier classifier, IStackFrame<TStackFrame> frame)
    => classifier.IsMoveNextRunnerRun(frame);

  protected override ProcessorPlan<TValue, TStackFrame> BuildPlan(
    AsyncStackParsingContext<TValue, TStackFrame> context,
    IStackFrame<TStackFrame> frame,
    ProcessorPayload<TValue, TStackFrame> payload
  )
  {
    // The machine found here feeds the wrapper frame and every child in the plan.
    var stateMachine = payload.StateMachine ?? GetStateMachineFromFrame(frame, context.Options);
    // The same payload is handed to both child entries below.
    var moveNextPayload = ProcessorPayload<TValue, TStackFrame>.ForStateMachine(stateMachine);
    // A child from this same processor is rebased onto the current frame. A MoveNext child becomes
    // the wrapper frame's inner entry.
    return ProcessorPlan.Create(() => new StateMachineWrapperFrame<TValue, TStackFrame>(frame, stateMachine))
      .DirectOnly(
        this,
        () => moveNextPayload,
        child => child.Rebase(frame)
      )
      .To(
        context.Registry.MoveNextProcessor,
        () => moveNextPayload,
        moveNext => new StateMachineWrapperFrame<TValue, TStackFrame>(frame, stateMachine, moveNext)
      )
      .Build();
  }

  /// <summary>
  /// Returns null on a null frame, a missing `this`, or a `this` that is not a MoveNext runner.
  /// </summary>
  [CanBeNull]
  private static AsyncStateMachineDecorator<TValue> GetStateMachineFromFrame(
    [CanBeNull] IStackFrame<TStackFrame> frame,
    [NotNull] IValueFetchOptions options
  )
  {
    if (frame == null)
    {
      return null;
    }

    var @this = frame.TryGetThisReference<TValue, TStackFrame>();
    if (@this == null)
    {
      return null;
    }

    var moveNextRunner = @this.AsMoveNextRunnerSafeNoThrow(options);
    return moveNextRunner?.GetStateMachine();
  }
}
