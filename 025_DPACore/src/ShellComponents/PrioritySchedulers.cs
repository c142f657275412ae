/*
 * Builds three named task schedulers, Low, High and Urgent, that other components choose by
 * priority. Each comes from the same helper, which uses the manager, an async lifetime named after
 * the scheduler, and the statistics collector's ProcessingThread as the task-brackets factory.
 */
using System;
using DPA.Core.Session;
using DPA.Core.Util.Tasks;
using JetBrains.Annotations;
using JetBrains.Common.Util.Tasks;
using JetBrains.Lifetimes;

namespace DPA.Core.ShellComponents
{

  /// <summary>
  /// Named schedulers with specific priorities
  /// </summary>
  [UsedImplicitly]
  public class PrioritySchedulers
  {
    public readonly ITaskScheduler Low;
    public readonly ITaskScheduler High;
    public readonly ITaskScheduler Urgent;

    public PrioritySchedulers(
      ITaskSchedulerManager manager,
      IProcessingStatisticsCollector processingStatistics,
      Lifetime lifetime)
    {
      // This child of the given lifetime is shared by all three schedulers, so they end together
      // when the outer lifetime ends.
      var worker = Lifetime.Define(lifetime, "PrioritySchedulers");
      Low = AddSchedulerWithHighestPriority(worker.Lifetime, manager, "Low", processingStatistics.ProcessingThread);
      High = AddSchedulerWithHighestPriority(worker.Lifetime, manager, "High", processingStatistics.ProcessingThread);
      Urgent = AddSchedulerWithHighestPriority(worker.Lifetime, manager, "Urgent",
        processingStatistics.ProcessingThread);
    }

    /// <summary>
    /// The moniker names both the AsyncLifetime and the scheduler, and a null bracket factory is
    /// passed on unchanged.
    /// </summary>
    private static ITaskScheduler AddSchedulerWithHighestPriority(
      Lifetime lifetime,
      ITaskSchedulerManager manager,
      string moniker,
      [CanBeNull] Func<IDisposable> taskBracketsFactory = null)
    {
      return
        manager.CreateTaskScheduler(
          new AsyncLifetime(lifetime, moniker)
          , taskBracketsFactory
          ,
          moniker);
    }
  }
}
