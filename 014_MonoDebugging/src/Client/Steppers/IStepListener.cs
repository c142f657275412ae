using JetBrains.Annotations;

namespace Mono.Debugging.Client.Steppers
{
  /// <summary>Told of each step the user asks for before the stepper starts it, and of each break of the debugger.</summary>
  public interface IStepListener<TThread, in TStepContext>
    where TThread : class
    where TStepContext : StepContext<TThread>
  {
    void BeforeStepInto([NotNull] TStepContext stepContext);

    void BeforeStepOut([NotNull] TStepContext stepContext);

    void BeforeStepOver([NotNull] TStepContext stepContext);

    void BeforeSmartStepInto([NotNull] SmartStepIntoInfo smartStepIntoInfo);

    void OnDebuggerBreak();
  }
}
