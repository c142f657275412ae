using JetBrains.Annotations;

namespace Mono.Debugging.Client.Steppers
{
  /// <summary>What a runtime's stepper knows about one step while it runs: at least the stepping thread.</summary>
  /// <typeparam name="TThread">The runtime's thread type.</typeparam>
  public abstract class StepContext<TThread> where TThread : class
  {
    protected StepContext([NotNull] TThread thread)
    {
      Thread = thread;
    }

    [NotNull] public TThread Thread { get; }
  }
}
