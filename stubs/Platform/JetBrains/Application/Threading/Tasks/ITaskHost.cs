// Stand-in for the vendor platform's task host: the task scheduler that the shell's background
// work runs on, the scheduler of the main thread's guarded queue, and tasks started on either.
using System;
using System.Threading.Tasks;
using JetBrains.Lifetimes;
using JetBrains.Util.Threading.Tasks;

namespace JetBrains.Application.Threading.Tasks
{
  public interface ITaskHost
  {
    TaskScheduler Scheduler { get; }
    GuardedMainThreadScheduler GuardedMainThreadScheduler { get; }

    /// <summary>The main thread's scheduler without the guard (the stand-in has one queue of the main thread).</summary>
    TaskScheduler UnguardedMainThreadScheduler => GuardedMainThreadScheduler;

    /// <summary>Runs the action as a task of the scheduling, while the lifetime is alive.</summary>
    Task StartNew(Lifetime lifetime, Scheduling scheduling, Action action);

    Task StartNew(Lifetime lifetime, Scheduling scheduling, TaskPriority priority, Func<Task> action);

    /// <summary>Runs the function as a task of the scheduling; the task completes with the task the function returns.</summary>
    Task<T> StartNew<T>(Lifetime lifetime, Scheduling scheduling, Func<Task<T>> function);

    /// <summary>Runs the function as a task of the scheduling; the task completes with its result.</summary>
    Task<T> StartNew<T>(Lifetime lifetime, Scheduling scheduling, Func<T> function);

    /// <summary>Runs the action first at the start time, then at each interval, while the lifetime is alive.</summary>
    void QueueRecurring(Lifetime lifetime, Action action, DateTime start, TimeSpan interval);

    /// <summary>Runs the action on the thread pool, while the lifetime is alive.</summary>
    Task Queue(Lifetime lifetime, Action action) => StartNew(lifetime, Scheduling.FreeThreaded, action);

    /// <summary>Runs the action on the thread pool, while the lifetime is alive (the priority is not kept apart here).</summary>
    Task Queue(Lifetime lifetime, Action action, TaskPriority priority) => StartNew(lifetime, Scheduling.FreeThreaded, action);

    /// <summary>Continues the awaiting code as a task of the scheduling.</summary>
    Task YieldTo(Lifetime lifetime, Scheduling scheduling);
  }
}
