// Stand-in for the vendor platform's shell initialization strategy component: the strategy that
// the environment's InitializationStrategyProvider makes for the shell's lifetime.
using System;
using JetBrains.Application.Environment.Components;
using JetBrains.Lifetimes;
using JetBrains.Application.Parts;

namespace JetBrains.Application.Components
{
  [ShellComponent]
  public class ShellInitializationStrategy : IInitializationStrategy
  {
    private readonly IInitializationStrategy myStrategy;

    public ShellInitializationStrategy(Lifetime lifetime, InitializationStrategyProvider provider)
    {
      myStrategy = provider.InitializationStrategy(lifetime);
    }

    public void Wait(Action action, Lifetime lifetime, string name) => myStrategy.Wait(action, lifetime, name);
  }
}
