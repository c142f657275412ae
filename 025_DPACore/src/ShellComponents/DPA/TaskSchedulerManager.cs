/*
 * Shell-wide factory for task schedulers, all built on one shared priority scheduler. That shared
 * scheduler is created once with a concurrency level of 1 on top of the shell's task scheduler.
 * Each CreateTaskScheduler call wraps a new group of the shared scheduler in a TaskScheduler.
 */
using DPA.Core.Util.Tasks;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.Parts;
using JetBrains.Application.Threading;
using JetBrains.Lifetimes;
using System;

namespace DPA.Core.ShellComponents.DPA
{
  [ShellComponent(Instantiation.DemandAnyThreadSafe)]
  public class TaskSchedulerManager : ITaskSchedulerManager
  {
    private const int ConcurrencyLevel = 1;

    private readonly JetBrains.Common.Util.Tasks.Impl.PriorityTaskScheduler myPriorityTaskScheduler;

    public TaskSchedulerManager(IShellLocks shellLocks, Lifetime lifetime)
    {
      var asyncLifetime = new JetBrains.Common.Util.Tasks.AsyncLifetime(lifetime, "TaskSchedulerManager");
      // The shared scheduler's async lifetime wraps this component's lifetime, so it lasts as long
      // as the component does.
      myPriorityTaskScheduler = new JetBrains.Common.Util.Tasks.Impl.PriorityTaskScheduler(asyncLifetime, ConcurrencyLevel, shellLocks.Tasks.Scheduler, false);
    }

    public ITaskScheduler CreateTaskScheduler(Lifetime lifetime, [CanBeNull] Func<IDisposable> taskBracketsFactory, string moniker)
    {
      // Each group gets its own async lifetime built from the caller's lifetime, which ties the
      // group to the caller rather than to this component. The taskBracketsFactory argument may be
      // null and is passed through unchanged.
      var asyncLifetime = new JetBrains.Common.Util.Tasks.AsyncLifetime(lifetime, "TaskScheduler");
      return new TaskScheduler(lifetime, this, myPriorityTaskScheduler.CreateGroup(asyncLifetime), taskBracketsFactory, moniker);
    }
  }
}
