// Stand-in for the vendor platform's BeforeAcquiringWriteLockEventArgs: who asks for the write lock.
using System;

namespace JetBrains.Application.Threading
{
  public class BeforeAcquiringWriteLockEventArgs : EventArgs
  {
    public BeforeAcquiringWriteLockEventArgs(string callerInfo) { CallerInfo = callerInfo; }

    public string CallerInfo { get; }
  }
}
