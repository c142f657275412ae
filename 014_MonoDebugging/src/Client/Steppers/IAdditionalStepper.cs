using JetBrains.Annotations;

namespace Mono.Debugging.Client.Steppers
{
  /// <summary>Starts a step the user asks for in its own way; true when it started it (no other stepper is asked).</summary>
  public interface IAdditionalStepper<TThread, in TStepContext>
    where TThread : class
    where TStepContext : StepContext<TThread>
  {
    bool TryStepInto([NotNull] TStepContext stepContext);

    bool TryStepOver([NotNull] TStepContext stepContext);

    bool TryStepOut([NotNull] TStepContext stepContext);
  }
}
