using Mono.Debugging.Autofac;

namespace Mono.Debugging.Client.Steppers
{
  /// <summary>
  /// In case of Roslyn we see that seq points are incorrect at first.
  /// This custom step handler tries to step once more with known seq points and hopefully succeed.
  /// </summary>
  /// <typeparam name="TThread">Debugger core-specific thread type.</typeparam>
  /// <typeparam name="TAfterStepState">Stepping state type.</typeparam>
  /// <typeparam name="TStepContext">Stepping context type.</typeparam>
  // MelbeTra disable once UnusedTypeParameter
  [DebuggerSessionComponent]
  public class RetryStepIntoStepHandler<
      // MelbeTra disable once UnusedTypeParameter
      TThread, TAfterStepState, TStepContext> : IStepHandler<TThread, TAfterStepState, TStepContext>
    where TThread : class
    where TAfterStepState : AfterStepState<TThread, TStepContext>
    where TStepContext : StepContext<TThread>
  {
    /// <summary>
    /// int.MinValue places this handler at the opposite end of the priority range from every other
    /// handler here.
    /// </summary>
    public int Priority { get; } = int.MinValue;

    public StepHandleResult TryStepComplete(TAfterStepState state, ThreadSteppingState initialSteppingState)
    {
      // Applies only to step-into requests; a null stepping state falls through to
      // ContinueBreaking.
      if (initialSteppingState is { IsInto: true })
      {
        var initialSequenceState = initialSteppingState.InitialSequencePointState;
        // Record equality compares the method token, offset range and frame count, so an unchanged
        // value means the step did not move and is retried once more with a range step.
        if (initialSequenceState != null && initialSequenceState == state.GetSequencePointState())
        {
          return StepHandleResult.StepRangeInto;
        }
      }

      return StepHandleResult.ContinueBreaking;
    }
  }
}
