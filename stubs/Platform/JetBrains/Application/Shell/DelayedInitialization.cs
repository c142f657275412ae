// Stand-in for the vendor platform's DelayedInitialization: runs work of the shell later, when the
// shell is not busy with more urgent work.
using System;
using JetBrains.Lifetimes;

namespace JetBrains.Application.Shell
{
  public abstract class DelayedInitialization
  {
    public abstract void Schedule(Lifetime lifetime, Action action, string actionName);
  }
}
