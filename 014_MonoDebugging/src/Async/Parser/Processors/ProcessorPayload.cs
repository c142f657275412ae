/*
 * Carries optional context from one processor to the next. This is either a state machine that was
 * already resolved, or a task action processor. The factories fill only one of the two, and Empty
 * leaves both null. MoveNextProcessor uses the state machine to skip its own lookup.
 */
using JetBrains.Annotations;
using Mono.Debugging.Async.Parser.Processors.Continuations;
using Mono.Debugging.Backend.Values.ValueRoles.Typed.Decorators;

namespace Mono.Debugging.Async.Parser.Processors;

internal readonly record struct ProcessorPayload<TValue, TStackFrame>(
    [CanBeNull] AsyncStateMachineDecorator<TValue> StateMachine,
    [CanBeNull] TaskActionProcessor<TValue, TStackFrame> ActionProcessor
  )
  where TValue : class
{
  public static ProcessorPayload<TValue, TStackFrame> Empty { get; } = new(null, null);

  public static ProcessorPayload<TValue, TStackFrame> ForStateMachine(
    [CanBeNull] AsyncStateMachineDecorator<TValue> stateMachine
  ) => new(stateMachine, null);

  public static ProcessorPayload<TValue, TStackFrame> ForAction(
    [CanBeNull] TaskActionProcessor<TValue, TStackFrame> actionProcessor
  ) => new(null, actionProcessor);
}
