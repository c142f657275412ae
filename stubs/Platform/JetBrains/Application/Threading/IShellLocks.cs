// Stand-in for the vendor platform's IShellLocks: the shell's main thread and its locks.
using System;
using JetBrains.Lifetimes;

namespace JetBrains.Application.Threading
{
  public interface IShellLocks : IThreading
  {
    bool IsOnMainThread();
    void AssertMainThread();

    /// <summary>Throws unless the thread may read the model: the main thread, or one that holds the read or write lock.</summary>
    void AssertReadAccessAllowed();
    ReentrancyGuard ReentrancyGuard { get; }

    /// <summary>The locks of the content model, which tell of each write lock before it is taken.</summary>
    ContentModelLocks ContentModelLocks { get; }

    /// <summary>Runs the action now on the main thread, else queues it there, while the lifetime is alive.</summary>
    void ExecuteOrQueue(Lifetime lifetime, string name, Action action);

    /// <summary>The same, with the source file that asks, for the diagnostics of the queue.</summary>
    void ExecuteOrQueue(Lifetime lifetime, string name, Action action, string file) => ExecuteOrQueue(lifetime, name, action);

    /// <summary>Takes the shell's read lock until the cookie is disposed.</summary>
    IDisposable UsingReadLock();

    /// <summary>Takes the shell's write lock until the cookie is disposed.</summary>
    IDisposable UsingWriteLock();

    /// <summary>Runs the action on the main thread after the delay, while the lifetime is alive.</summary>
    void QueueAt(Lifetime lifetime, string name, TimeSpan delay, Action action);

    /// <summary>The shell's events whose firings within a span run their action once.</summary>
    GroupingEventHost GroupingEvents { get; }
  }
}
