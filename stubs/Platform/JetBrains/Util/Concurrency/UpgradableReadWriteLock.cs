// Stand-in for the vendor platform's UpgradableReadWriteLock: a reader-writer lock whose read side is taken with Using().
using System;
using System.Threading;

namespace JetBrains.Util.Concurrency
{
  public sealed class UpgradableReadWriteLock
  {
    private readonly ReaderWriterLockSlim myLock = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);

    public UpgradableReadWriteLock()
    {
      ReadLock = new Side(() => { myLock.EnterReadLock(); return new Release(myLock.ExitReadLock); });
      WriteLock = new Side(() => { myLock.EnterWriteLock(); return new Release(myLock.ExitWriteLock); });
      UpgradableReadLock = new Side(() => { myLock.EnterUpgradeableReadLock(); return new Release(myLock.ExitUpgradeableReadLock); });
    }

    public Side ReadLock { get; }
    public Side WriteLock { get; }

    /// <summary>A read lock under which the same thread may take the write lock.</summary>
    public Side UpgradableReadLock { get; }
    public bool IsReadLockHeld => myLock.IsReadLockHeld || myLock.IsUpgradeableReadLockHeld || myLock.IsWriteLockHeld;

    public sealed class Side
    {
      private readonly Func<IDisposable> myEnter;
      public Side(Func<IDisposable> enter) => myEnter = enter;
      public IDisposable Using() => myEnter();

      private readonly System.Threading.ThreadLocal<System.Collections.Generic.Stack<IDisposable>> myHeld = new(() => new());
      /// <summary>Takes the lock until the same thread releases it.</summary>
      public void Acquire() => myHeld.Value.Push(myEnter());
      public void Release() => myHeld.Value.Pop().Dispose();
    }

    private sealed class Release : IDisposable
    {
      private Action myExit;
      public Release(Action exit) => myExit = exit;
      public void Dispose() { myExit?.Invoke(); myExit = null; }
    }
  }
}
