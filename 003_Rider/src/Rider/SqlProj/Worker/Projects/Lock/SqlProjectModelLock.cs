/*
 * Wraps a recursive ReaderWriterLockSlim in ref-struct guards, so a using block releases the lock
 * it entered. Write locks are checked against the main thread before being entered, while read
 * locks carry no such check.
 */
using Rider.Sqlproj.Worker.Threading;

namespace Rider.Sqlproj.Worker.Projects.Lock;

public readonly ref struct DisposableReadLock(ReaderWriterLockSlim? rwLock)
{
    public void Dispose()
    {
        // With a null lock, Dispose does nothing, which also covers a default-constructed guard.
        rwLock?.ExitReadLock();
    }
}

public readonly ref struct DisposableWriteLock(ReaderWriterLockSlim rwLock)
{
    public void Dispose()
    {
        rwLock?.ExitWriteLock();
    }
}

public static class ReaderWriterLockSlimExtensions
{
    public static DisposableReadLock UsingReadLock(this ReaderWriterLockSlim rwLock)
    {
        rwLock.EnterReadLock();
        return new DisposableReadLock(rwLock);
    }

    public static DisposableWriteLock UsingWriteLock(this ReaderWriterLockSlim rwLock)
    {
        rwLock.EnterWriteLock();
        return new DisposableWriteLock(rwLock);
    }
}

public class SqlProjectModelLock(IMainThread mainThread)
{
    /// <summary>
    /// SupportsRecursion lets a thread re-enter the lock it already holds, for example taking a
    /// read lock inside its own write lock.
    /// </summary>
    private readonly ReaderWriterLockSlim _lock = new(LockRecursionPolicy.SupportsRecursion);

    public DisposableWriteLock UsingWriteLock()
    {
        // The thread check runs before the lock is entered, so a failed check leaves the lock
        // untouched.
        mainThread.AssertMainThread();
        return _lock.UsingWriteLock();
    }

    public DisposableReadLock UsingReadLock()
    {
        return _lock.UsingReadLock();
    }
}
