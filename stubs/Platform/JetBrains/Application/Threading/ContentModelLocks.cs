// Stand-in for the vendor platform's locks of the content model: tells who asks for the write lock
// before it is taken.
using System;

namespace JetBrains.Application.Threading
{
  public sealed class ContentModelLocks
  {
    public event EventHandler<BeforeAcquiringWriteLockEventArgs> BeforeAcquiringWriteLock;

    internal void OnBeforeAcquiringWriteLock(string callerInfo) =>
      BeforeAcquiringWriteLock?.Invoke(this, new BeforeAcquiringWriteLockEventArgs(callerInfo));
  }
}
