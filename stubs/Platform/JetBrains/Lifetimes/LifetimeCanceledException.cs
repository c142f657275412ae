// Stand-in for the vendor platform's LifetimeCanceledException: work stopped because its
// lifetime ended.
using System;

namespace JetBrains.Lifetimes
{
  public class LifetimeCanceledException : OperationCanceledException
  {
    public LifetimeCanceledException(Lifetime lifetime) : base("Lifetime is not alive: " + lifetime, lifetime.ToCancellationToken())
    {
      Lifetime = lifetime;
    }

    public Lifetime Lifetime { get; }
  }
}
