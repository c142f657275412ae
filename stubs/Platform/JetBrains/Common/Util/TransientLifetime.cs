// Stand-in for the vendor platform's TransientLifetime: a lifetime that terminates when the object
// is disposed.
using System;
using JetBrains.Lifetimes;

namespace JetBrains.Common.Util
{
  public sealed class TransientLifetime : IDisposable
  {
    private readonly LifetimeDefinition myDefinition;

    public TransientLifetime(string id) { myDefinition = Lifetime.Define(Lifetime.Eternal, id); }

    public Lifetime Instance => myDefinition.Lifetime;
    public void Dispose() => myDefinition.Terminate();

    public static implicit operator Lifetime(TransientLifetime lifetime) => lifetime.Instance;
  }
}
