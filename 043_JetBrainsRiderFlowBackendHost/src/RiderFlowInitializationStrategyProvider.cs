using JetBrains.Application.Components;
using JetBrains.Application.Environment;
using JetBrains.Application.Environment.Components;
using JetBrains.Application.Threading;
using JetBrains.Lifetimes;

namespace JetBrains.RiderFlow.BackendHost
{
  /// <summary>
  /// How the backend's shell initializes its components: delayed work runs on the shared task
  /// scheduler, for the caller's lifetime.
  /// </summary>
  [EnvironmentComponent]
  public class RiderFlowInitializationStrategyProvider : InitializationStrategyProvider
  {
    private readonly IThreading myThreading;

    public RiderFlowInitializationStrategyProvider(IThreading threading) => myThreading = threading;

    public override IInitializationStrategy InitializationStrategy(Lifetime lifetime) => new DelayedInitializationStrategy(lifetime, myThreading.Tasks);
  }
}
