// Stand-in for the vendor platform's IInitializationStrategy: runs work once the shell has
// finished starting.
using System;
using JetBrains.Lifetimes;

namespace JetBrains.Application.Components
{
  public interface IInitializationStrategy
  {
    void Wait(Action action, Lifetime lifetime, string name);
  }
}
