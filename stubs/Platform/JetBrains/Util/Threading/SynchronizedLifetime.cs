// Stand-in for the vendor platform's SynchronizedLifetime: runs code under a lifetime, only while it
// is alive, and holds its termination until the code has run.
using System;
using JetBrains.Lifetimes;

namespace JetBrains.Util.Threading
{
  public sealed class SynchronizedLifetime
  {
    private readonly Lifetime myLifetime;

    public SynchronizedLifetime(Lifetime lifetime) { myLifetime = lifetime; }

    public void ExecuteIfNotTerminated(Action action)
    {
      using var cookie = myLifetime.UsingExecuteIfAlive(false);
      if (cookie.Succeed) action();
    }
  }
}
