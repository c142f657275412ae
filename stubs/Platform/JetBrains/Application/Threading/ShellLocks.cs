// Stand-in for the vendor platform's shell locks: the main thread is the thread that created the
// shell (the one that later runs the dispatcher), whose dispatcher runs the reentrancy guard's
// queue; background tasks run on the default scheduler. The read lock is a reader-writer lock of
// the shell.
using System;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Application.Threading.Tasks;
using JetBrains.Lifetimes;

namespace JetBrains.Application.Threading
{
  [ShellComponent]
  public class ShellLocks : IShellLocks, ITaskHost
  {
    private readonly Thread myMainThread = Thread.CurrentThread;

    public ReentrancyGuard ReentrancyGuard { get; } = new ReentrancyGuard(JetBrains.Threading.JetDispatcher.CurrentDispatcher);

    public ShellLocks()
    {
      MainThreadScheduler = new MainThreadTaskScheduler(this);
      GroupingEvents = new GroupingEventHost(this);
    }

    /// <summary>The scheduler of the main thread of the shell that started last.</summary>
    public static TaskScheduler MainThreadScheduler { get; private set; } = TaskScheduler.Default;

    public GroupingEventHost GroupingEvents { get; }

    public ITaskHost Tasks => this;
    public TaskScheduler Scheduler => TaskScheduler.Default;
    public bool IsOnMainThread() => Thread.CurrentThread == myMainThread;

    private static readonly ReaderWriterLockSlim ourReadWriteLock = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);

    public void ExecuteOrQueue(Lifetime lifetime, string name, Action action)
    {
      if (IsOnMainThread()) lifetime.TryExecute(action);
      else ReentrancyGuard.Queue(lifetime, name, action);
    }

    public IDisposable UsingReadLock() => EnterReadLock();

    /// <summary>Takes the shell's write lock until the cookie is disposed.</summary>
    public IDisposable UsingWriteLock()
    {
      ourReadWriteLock.EnterWriteLock();
      return new Disposable(ourReadWriteLock.ExitWriteLock);
    }

    internal static IDisposable EnterReadLock()
    {
      ourReadWriteLock.EnterReadLock();
      return new Disposable(ourReadWriteLock.ExitReadLock);
    }

    private sealed class Disposable : IDisposable
    {
      private Action myAction;
      public Disposable(Action action) { myAction = action; }
      public void Dispose() => Interlocked.Exchange(ref myAction, null)?.Invoke();
    }

    public void AssertMainThread()
    {
      if (!IsOnMainThread()) throw new InvalidOperationException($"Must run on the main thread, runs on '{Thread.CurrentThread.Name}'");
    }
  }
}
