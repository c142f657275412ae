namespace Mono.Debugging.Client.Steppers
{
  /// <summary>Looks at the state after a step and decides whether to stop there; handlers are asked in order of priority.</summary>
  public interface IStepHandler<TThread, in TAfterStepState, TStepContext>
    where TThread : class
    where TAfterStepState : AfterStepState<TThread, TStepContext>
    where TStepContext : StepContext<TThread>
  {
    int Priority { get; }

    StepHandleResult TryStepComplete(TAfterStepState state, ThreadSteppingState initialSteppingState);
  }
}
