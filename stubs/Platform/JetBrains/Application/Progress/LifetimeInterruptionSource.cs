// Stand-in for the vendor platform's LifetimeInterruptionSource: interrupts once its lifetime ends.
using JetBrains.Lifetimes;

namespace JetBrains.Application.Progress
{
  public sealed class LifetimeInterruptionSource : IInterruptionSource
  {
    private readonly Lifetime myLifetime;

    private LifetimeInterruptionSource(Lifetime lifetime) { myLifetime = lifetime; }

    public static LifetimeInterruptionSource Create(Lifetime lifetime) => new LifetimeInterruptionSource(lifetime);

    public bool IsInterrupted => !myLifetime.IsAlive;
  }
}
