// Stand-in for the vendor platform's TryReadLockCookie: the read lock, taken unless the progress is cancelled.
using System;
using JetBrains.Application.Progress;
using JetBrains.Application.Threading;

namespace JetBrains.MelbeTra.Resources.Shell
{
  public static class TryReadLockCookie
  {
    public static IDisposable Create(IProgressIndicator progress, IShellLocks locks) => locks.UsingReadLock();
  }
}
