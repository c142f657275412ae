/*
 * Step handler that returns StepRangeInto when the state after a step is marked step-through, or
 * when any injected custom handler says to step through it. Custom handlers are asked only if the
 * built-in check is false, and Any stops at the first one that agrees. Otherwise the result is
 * ContinueBreaking.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Util;
using Mono.Debugging.Autofac;

namespace Mono.Debugging.Client.Steppers;

[DebuggerSessionComponent]
public class ShouldStepThroughStepHandler<
  // MelbeTra disable once UnusedTypeParameter
  TThread, TAfterStepState, TStepContext> : IStepHandler<TThread, TAfterStepState, TStepContext>
  where TThread : class
  where TAfterStepState : AfterStepState<TThread, TStepContext>
  where TStepContext : StepContext<TThread>
{
  public int Priority { get; } = int.MaxValue - 2;

  [Injected]
  public IEnumerable<ICustomShouldStepThroughHandler<TThread, TAfterStepState, TStepContext>> CustomHandlers { get; protected internal set; }

  public StepHandleResult TryStepComplete(TAfterStepState state, ThreadSteppingState initialSteppingState)
  {
    var shouldStepThrough = state.IsDebuggerStepThrough()
                            || CustomHandlers.Any(handler => handler.ShouldStepThrough(state));

    return shouldStepThrough ? StepHandleResult.StepRangeInto : StepHandleResult.ContinueBreaking;
  }
}
