// Stand-in for the vendor platform's shell locks: the main thread is the thread that created the
// shell (the one that later runs the dispatcher), whose dispatcher runs the reentrancy guard's
// queue; background tasks run on the default scheduler, main-thread tasks on the guard's queue. The
// read lock is a reader-writer lock of the shell; its holder may take the write lock.
using System;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Application.Threading.Tasks;
using JetBrains.Lifetimes;
using JetBrains.Application.Parts;

namespace JetBrains.Application.Threading
{
  [ShellComponent]
  public class ShellLocks : IShellLocks, ITaskHost
  {
    private readonly Thread myMainThread = Thread.CurrentThread;

    public ShellLocks()
    {
      ReentrancyGuard = new ReentrancyGuard(JetBrains.Threading.JetDispatcher.CurrentDispatcher);
      GuardedMainThreadScheduler = new GuardedMainThreadScheduler(ReentrancyGuard);
      MainThreadScheduler = GuardedMainThreadScheduler;
      GroupingEvents = new GroupingEventHost(this);
      Dispatcher = JetBrains.Threading.JetDispatcher.CurrentDispatcher;
    }

    /// <summary>The scheduler of the main thread of the shell that started last.</summary>
    public static TaskScheduler MainThreadScheduler { get; private set; } = TaskScheduler.Default;

    public JetBrains.Threading.JetDispatcher Dispatcher { get; }

    public GroupingEventHost GroupingEvents { get; }

    public ReentrancyGuard ReentrancyGuard { get; }
    public GuardedMainThreadScheduler GuardedMainThreadScheduler { get; }

    public ITaskHost Tasks => this;
    public TaskScheduler Scheduler => TaskScheduler.Default;

    private TaskScheduler SchedulerOf(Scheduling scheduling) =>
      scheduling is Scheduling.MainGuard or Scheduling.MainGuardIndispensable or Scheduling.MainDispatcher ? GuardedMainThreadScheduler : Scheduler;

    public Task StartNew(Lifetime lifetime, Scheduling scheduling, Action action) =>
      Task.Factory.StartNew(action, lifetime, TaskCreationOptions.None, SchedulerOf(scheduling));

    public Task StartNew(Lifetime lifetime, Scheduling scheduling, JetBrains.Util.Threading.Tasks.TaskPriority priority, Func<Task> action) =>
      Task.Factory.StartNew(action, lifetime, TaskCreationOptions.None, SchedulerOf(scheduling)).Unwrap();

    public Task<T> StartNew<T>(Lifetime lifetime, Scheduling scheduling, Func<Task<T>> function) =>
      Task.Factory.StartNew(function, lifetime, TaskCreationOptions.None, SchedulerOf(scheduling)).Unwrap();

    public Task<T> StartNew<T>(Lifetime lifetime, Scheduling scheduling, Func<T> function) =>
      Task.Factory.StartNew(function, lifetime, TaskCreationOptions.None, SchedulerOf(scheduling));

    public void QueueRecurring(Lifetime lifetime, Action action, DateTime start, TimeSpan interval)
    {
      var timer = new Timer(_ => lifetime.TryExecute(action), null, (start - DateTime.Now).Duration(), interval);
      lifetime.OnTermination(timer);
    }

    public Task YieldTo(Lifetime lifetime, Scheduling scheduling) =>
      Task.Factory.StartNew(() => { }, lifetime, TaskCreationOptions.None, SchedulerOf(scheduling));
    public bool IsOnMainThread() => Thread.CurrentThread == myMainThread;

    private static readonly ReaderWriterLockSlim ourReadWriteLock = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);

    public void ExecuteOrQueue(Lifetime lifetime, string name, Action action)
    {
      if (IsOnMainThread()) lifetime.TryExecute(action);
      else ReentrancyGuard.Queue(lifetime, name, action);
    }

    public IDisposable UsingReadLock() => EnterReadLock();

    public void QueueAt(Lifetime lifetime, string name, TimeSpan delay, Action action) =>
      Task.Delay(delay).ContinueWith(_ => ReentrancyGuard.Queue(lifetime, name, action), TaskScheduler.Default);

    /// <summary>Takes the shell's write lock until the cookie is disposed. A thread that holds the read
    /// lock may take the write lock as the platform allows: its reads are put aside until the write ends.</summary>
    public ContentModelLocks ContentModelLocks { get; } = new ContentModelLocks();

    public IDisposable UsingWriteLock()
    {
      ContentModelLocks.OnBeforeAcquiringWriteLock(System.Environment.StackTrace);
      return EnterWriteLock();
    }

    internal static IDisposable EnterWriteLock()
    {
      var reads = ourReadWriteLock.IsWriteLockHeld ? 0 : ourReadWriteLock.RecursiveReadCount;
      for (var i = 0; i < reads; i++) ourReadWriteLock.ExitReadLock();
      ourReadWriteLock.EnterWriteLock();
      return new Disposable(() =>
      {
        ourReadWriteLock.ExitWriteLock();
        for (var i = 0; i < reads; i++) ourReadWriteLock.EnterReadLock();
      });
    }

    /// <summary>Whether this thread may read the code: it holds the read or write lock, or is the main thread.</summary>
    internal bool IsReadAccessAllowed() => IsOnMainThread() || ourReadWriteLock.IsReadLockHeld || ourReadWriteLock.IsWriteLockHeld;

    /// <summary>Whether this thread holds the write lock.</summary>
    internal static bool IsWriteLockHeldByThisThread => ourReadWriteLock.IsWriteLockHeld;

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

    public void AssertReadAccessAllowed()
    {
      if (!IsOnMainThread() && !ourReadWriteLock.IsReadLockHeld && !ourReadWriteLock.IsWriteLockHeld)
        throw new InvalidOperationException($"Must hold read access, runs on '{Thread.CurrentThread.Name}' without the read lock");
    }
  }
}
