// Stand-in for the vendor platform's locks of the content model: tells who asks for the write lock
// before it is taken.
using System;

namespace JetBrains.Application.Threading
{
  public sealed class ContentModelLocks
  {
    public event EventHandler<BeforeAcquiringWriteLockEventArgs> BeforeAcquiringWriteLock;

    /// <summary>A lifetime that lasts until someone next asks for the write lock (background readers must stop then).</summary>
    public JetBrains.Lifetimes.Lifetime BackgroundReadersAllowedLifetime()
    {
      var definition = new JetBrains.Lifetimes.LifetimeDefinition();
      EventHandler<BeforeAcquiringWriteLockEventArgs> handler = null;
      handler = (_, _) =>
      {
        BeforeAcquiringWriteLock -= handler;
        definition.Terminate();
      };
      BeforeAcquiringWriteLock += handler;
      return definition.Lifetime;
    }

    internal void OnBeforeAcquiringWriteLock(string callerInfo) =>
      BeforeAcquiringWriteLock?.Invoke(this, new BeforeAcquiringWriteLockEventArgs(callerInfo));
  }
}
