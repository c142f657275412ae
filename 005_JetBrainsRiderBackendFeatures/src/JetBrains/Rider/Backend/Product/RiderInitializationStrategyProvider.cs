/*
 * Provides the environment's initialization strategy by building a DelayedInitializationStrategy
 * from the caller's lifetime and the injected threading service's Tasks.
 */
using JetBrains.Application.Components;
using JetBrains.Application.Environment;
using JetBrains.Application.Environment.Components;
using JetBrains.Application.Threading;
using JetBrains.Lifetimes;

namespace JetBrains.Rider.Backend.Product
{
  [EnvironmentComponent]
  public class RiderInitializationStrategyProvider : InitializationStrategyProvider
  {
    private readonly IThreading myThreading;

    public RiderInitializationStrategyProvider(IThreading threading) => myThreading = threading; 

    /// <summary>
    /// Each call creates a new strategy and caches nothing, so every lifetime passed in gets its
    /// own instance.
    /// </summary>
    public override IInitializationStrategy InitializationStrategy(Lifetime lifetime) => 
      new DelayedInitializationStrategy(lifetime, myThreading.Tasks);
  }
}
