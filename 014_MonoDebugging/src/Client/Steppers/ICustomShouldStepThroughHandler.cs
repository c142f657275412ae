namespace Mono.Debugging.Client.Steppers
{
  /// <summary>Tells that the code a step stopped in is to be stepped through although it has no step-through attribute.</summary>
  public interface ICustomShouldStepThroughHandler<TThread, in TAfterStepState, TStepContext>
    where TThread : class
    where TAfterStepState : AfterStepState<TThread, TStepContext>
    where TStepContext : StepContext<TThread>
  {
    bool ShouldStepThrough(TAfterStepState state);
  }
}
