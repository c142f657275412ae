// Stand-in for the vendor platform's InitializationStrategyProvider: the component that makes the
// shell's initialization strategy.
using JetBrains.Application.Components;
using JetBrains.Lifetimes;

namespace JetBrains.Application.Environment.Components
{
  public abstract class InitializationStrategyProvider
  {
    public abstract IInitializationStrategy InitializationStrategy(Lifetime lifetime);
  }
}
