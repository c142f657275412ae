// Stand-in for the vendor platform's lock helpers: a read or write lock held until the returned
// cookie is disposed.
using System;
using System.Threading;

namespace JetBrains.Util.Concurrency
{
  public static class ReaderWriterLockSlimEx
  {
    public static IDisposable UsingReadLock(this ReaderWriterLockSlim rwLock)
    {
      rwLock.EnterReadLock();
      return new Cookie(rwLock.ExitReadLock);
    }

    public static IDisposable UsingWriteLock(this ReaderWriterLockSlim rwLock)
    {
      rwLock.EnterWriteLock();
      return new Cookie(rwLock.ExitWriteLock);
    }

    private sealed class Cookie : IDisposable
    {
      private Action myExit;

      public Cookie(Action exit) => myExit = exit;

      public void Dispose() => Interlocked.Exchange(ref myExit, null)?.Invoke();
    }
  }
}
