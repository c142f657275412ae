/*
 * Creates three named schedulers, Low, High and Urgent, from the given manager and exposes them as
 * fields. All three run under one nested lifetime derived from the caller's, so they end together
 * when it ends. Each wraps its tasks with the processing-thread bracket taken from the statistics
 * collector. Apart from the moniker, all three are set up identically here.
 */
using DPA.Core.Session;
using JetBrains.Annotations;
using JetBrains.Common.Util.Tasks;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using System;

namespace DPA.Core.Util.Tasks
{
  [UsedImplicitly]
  public class PrioritySchedulers
  {
    public readonly ITaskScheduler Low;
    public readonly ITaskScheduler High;
    public readonly ITaskScheduler Urgent;

    public PrioritySchedulers(Lifetime lifetime, ITaskSchedulerManager manager, IProcessingStatisticsCollector processingStatistics)
    {
      // Nested under the given lifetime, so terminating that lifetime also terminates this one.
      var subscriptionLifetime = Lifetime.Define(lifetime, nameof(PrioritySchedulers));
      Low = AddSchedulerWithHighestPriority(subscriptionLifetime.Lifetime, manager, "Low", processingStatistics.ProcessingThread);
      High = AddSchedulerWithHighestPriority(subscriptionLifetime.Lifetime, manager, "High", processingStatistics.ProcessingThread);
      Urgent = AddSchedulerWithHighestPriority(subscriptionLifetime.Lifetime, manager, "Urgent", processingStatistics.ProcessingThread);
    }
    
    private static ITaskScheduler AddSchedulerWithHighestPriority(Lifetime lifetime, ITaskSchedulerManager manager, string moniker, [CanBeNull]
                                                                  Func<IDisposable> taskBracketsFactory)
    {
      // The moniker names both the scheduler's async lifetime and the scheduler itself.
      return manager.CreateTaskScheduler(new AsyncLifetime(lifetime, moniker), taskBracketsFactory, moniker);
    }
  }
}
