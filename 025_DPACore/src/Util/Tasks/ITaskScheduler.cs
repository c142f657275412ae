using System;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.Common.Util.Tasks;
using JetBrains.Lifetimes;

namespace DPA.Core.Util.Tasks
{
  /// <summary>
  /// Runs the analysis's background work in the order it was scheduled; each task gets the token of
  /// the lifetime it was scheduled under.
  /// </summary>
  public interface ITaskScheduler
  {
    ITaskSchedulerManager SchedulerManager { get; }
    Task Schedule(AsyncLifetime taskLifetime, Action<CancellationToken> task, string taskName = null);
    Task<T> Schedule<T>(AsyncLifetime taskLifetime, Func<CancellationToken, T> task, string taskName = null);
    Task ScheduleWithGlobalLifetime(Action<CancellationToken> task, string taskName);
    Task<T> ScheduleWithGlobalLifetime<T>(Func<CancellationToken, T> task, string taskName);
  }

  /// <summary>Creates the schedulers that share one queue of background work.</summary>
  public interface ITaskSchedulerManager
  {
    ITaskScheduler CreateTaskScheduler(Lifetime lifetime, [CanBeNull] Func<IDisposable> taskBracketsFactory, string moniker);
  }
}
