// Stand-in for the vendor platform's ISolutionLoadTasksScheduler: queues work for a stage of
// loading the solution; a barrier holds the stages from the one given on until it is disposed.
using System;

namespace JetBrains.ProjectModel.Tasks
{
  public interface ISolutionLoadTasksScheduler
  {
    void EnqueueTask(SolutionLoadTask task);
    ISolutionLoadTasksBarrierCookie SetTasksBarrier(Type owner, SolutionLoadTaskKinds kind, string description);

    /// <summary>The load task that runs now, null between tasks.</summary>
    JetBrains.DataFlow.IProperty<SolutionLoadTask> CurrentTask { get; }

    /// <summary>How long the load tasks of each stage took so far.</summary>
    SolutionLoadTasksStatistics GetStatistics();
  }
}
