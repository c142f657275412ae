// Stand-in for the vendor platform's helpers of the shell's threading.
using System;
using JetBrains.Lifetimes;

namespace JetBrains.Application.Threading
{
  public static class ShellLocksEx
  {
    /// <summary>Logs an error where the current code does not run on the main thread (under its guard).</summary>
    public static void LogAssertGuarded(this IShellLocks locks)
    {
      if (!locks.IsOnMainThread())
        JetBrains.Util.LoggerEx.Error(JetBrains.Util.Logging.Logger.GetLogger(typeof(ShellLocksEx)), $"Must run guarded on the main thread, runs on '{System.Threading.Thread.CurrentThread.Name}'");
    }

    /// <summary>Runs the action now on the main thread, else queues it there.</summary>
    public static void AssertReadAccessAllowed(this IShellLocks locks) =>
      JetBrains.Diagnostics.Assertion.Assert(locks is not ShellLocks shellLocks || shellLocks.IsReadAccessAllowed(), "Read access is not allowed on this thread");

    public static bool IsWriteLockHeld(this IShellLocks locks) => ShellLocks.IsWriteLockHeldByThisThread;

    /// <summary>Runs the action under the shell's write lock.</summary>
    public static void ExecuteWithWriteLock(this IShellLocks locks, Action action)
    {
      using (locks.UsingWriteLock()) action();
    }
    public static void ExecuteOrQueue(this IShellLocks locks, string name, Action action) => locks.ExecuteOrQueue(Lifetime.Eternal, name, action);
    public static void ExecuteOrQueue(this IThreading threading, Lifetime lifetime, string name, Action action) => ((IShellLocks)threading).ExecuteOrQueue(lifetime, name, action);

    /// <summary>Runs the action on the main thread, under the read lock, while the lifetime lasts.</summary>
    public static System.Threading.Tasks.Task StartMainRead(this IShellLocks locks, Lifetime lifetime, Action action) =>
      JetBrains.MelbeTra.Resources.Shell.ShellLifetimes.StartMainRead(lifetime, action);

    /// <summary>Computes the value on the main thread, under the read lock, while the lifetime lasts.</summary>
    public static System.Threading.Tasks.Task<T> StartMainRead<T>(this IShellLocks locks, Lifetime lifetime, Func<T> function) =>
      JetBrains.MelbeTra.Resources.Shell.ShellLifetimes.StartMainRead(lifetime, function);

    /// <summary>Goes on on the main thread (at once, when already there), while the lifetime lasts.</summary>
    public static System.Threading.Tasks.Task YieldToIfNeeded(this JetBrains.Application.Threading.Tasks.ITaskHost tasks, Lifetime lifetime) =>
      JetBrains.MelbeTra.Resources.Shell.ShellLifetimes.StartMainRead(lifetime, () => { });

    /// <summary>Runs the action under the read lock now on the main thread, else queues it there.</summary>
    public static void ExecuteOrQueueReadLock(this IShellLocks locks, Lifetime lifetime, string name, Action action) =>
      locks.ExecuteOrQueue(lifetime, name, () =>
      {
        using (locks.UsingReadLock()) action();
      });

    public static void ExecuteOrQueueReadLock(this IShellLocks locks, string name, Action action) => locks.ExecuteOrQueueReadLock(Lifetime.Eternal, name, action);

    /// <summary>Queues the action to run under the read lock on the main thread.</summary>
    public static void QueueReadLock(this IShellLocks locks, string name, Action action) =>
      locks.QueueAt(Lifetime.Eternal, name, TimeSpan.Zero, () =>
      {
        using (locks.UsingReadLock()) action();
      });

    /// <summary>The same as ExecuteOrQueueReadLock.</summary>
    public static void ExecuteOrQueueReadLockEx(this IShellLocks locks, Lifetime lifetime, string name, Action action) => locks.ExecuteOrQueueReadLock(lifetime, name, action);

    public static void ExecuteOrQueueReadLockEx(this IShellLocks locks, string name, Action action) => locks.ExecuteOrQueueReadLock(Lifetime.Eternal, name, action);

    /// <summary>Runs the action on the main thread, outside the reentrancy guard, while the lifetime is alive.</summary>
    public static System.Threading.Tasks.Task StartMainUnguarded(this IShellLocks locks, Lifetime lifetime, Action action) =>
      locks.Tasks.StartNew(lifetime, JetBrains.Application.Threading.Tasks.Scheduling.MainGuard, action);

    public static void ExecuteOrQueueEx(this IShellLocks locks, Lifetime lifetime, string name, Action action) => locks.ExecuteOrQueue(lifetime, name, action);

    public static void ExecuteOrQueueEx(this IShellLocks locks, string name, Action action) => locks.ExecuteOrQueue(Lifetime.Eternal, name, action);

    public static T ExecuteWithReadLock<T>(this IShellLocks locks, Func<T> action)
    {
      using (locks.UsingReadLock()) return action();
    }

    public static void ExecuteWithReadLock(this IShellLocks locks, Action action)
    {
      using (locks.UsingReadLock()) action();
    }

    public static void AssertMainThread(this IThreading threading) => ((IShellLocks)threading).AssertMainThread();

    /// <summary>Fails on the main thread.</summary>
    public static void AssertNonMainThread(this IThreading threading)
    {
      if (((IShellLocks)threading).IsOnMainThread()) throw new System.InvalidOperationException("Must not run on the main thread");
    }

    /// <summary>An event whose firings within the span fire its Outgoing once, on the main thread.</summary>
    public static GroupingEvent CreateGroupingEvent(this IShellLocks locks, Lifetime lifetime, string name, TimeSpan span) =>
      new GroupingEvent(lifetime, name, span, locks, null);

    public static GroupingEvent CreateGroupingEvent(this IThreading threading, Lifetime lifetime, string name, TimeSpan span) =>
      ((IShellLocks)threading).CreateGroupingEvent(lifetime, name, span);

    public static void Queue(this IShellLocks locks, Lifetime lifetime, string name, Action action) =>
      locks.ReentrancyGuard.Queue(lifetime, name, action);

    /// <summary>Queues the action to the main thread, where it runs under the read lock while the lifetime is alive.</summary>
    public static void QueueReadLock(this IShellLocks locks, Lifetime lifetime, string name, Action action) =>
      locks.Queue(lifetime, name, () =>
      {
        using (locks.UsingReadLock()) action();
      });

    /// <summary>A grouping event of the shell's locks: its firings within the span run the action once.</summary>
    public static GroupingEvent CreateGroupingEvent(this IShellLocks locks, Lifetime lifetime, string name, System.TimeSpan period, System.Action action) =>
      locks.GroupingEvents.CreateEvent(lifetime, name, period, action);
  }
}
