using Mono.Debugging.Autofac;

namespace Mono.Debugging.Client.Steppers
{
  /// <summary>
  /// In case of custom implementation of <see cref="AfterStepState{TThread,TStepContext}.ContinueOnStepIn"/>
  /// which may opt-out user from stepping into.
  /// </summary>
  /// <typeparam name="TThread">Debugger core-specific thread type.</typeparam>
  /// <typeparam name="TAfterStepState">Stepping state type.</typeparam>
  /// <typeparam name="TStepContext">Stepping context type.</typeparam>
  // MelbeTra disable once UnusedTypeParameter
  [DebuggerSessionComponent]
  public class ContinueOnStepInStepHandler<
      // MelbeTra disable once UnusedTypeParameter
      TThread, TAfterStepState, TStepContext> : IStepHandler<TThread, TAfterStepState, TStepContext>
    where TThread : class
    where TAfterStepState : AfterStepState<TThread, TStepContext>
    where TStepContext : StepContext<TThread>
  {
    /// <summary>
    /// Just below int.MaxValue, so its rank sits next to ShouldStepThroughStepHandler at
    /// int.MaxValue - 2, at one end of the priority range.
    /// </summary>
    public int Priority { get; } = int.MaxValue - 1;

    public StepHandleResult TryStepComplete(TAfterStepState state, ThreadSteppingState initialSteppingState)
    {
      // When the state opts out of stepping in, execution resumes instead of stopping at this
      // location.
      if (state.ContinueOnStepIn())
      {
        return StepHandleResult.ContinueExecution;
      }

      return StepHandleResult.ContinueBreaking;
    }
  }
}
