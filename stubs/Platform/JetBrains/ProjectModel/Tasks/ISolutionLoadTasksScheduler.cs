// Stand-in for the vendor platform's ISolutionLoadTasksScheduler: queues work for a stage of
// loading the solution; a barrier holds the stages from the one given on until it is disposed.
using System;

namespace JetBrains.ProjectModel.Tasks
{
  public interface ISolutionLoadTasksScheduler
  {
    void EnqueueTask(SolutionLoadTask task);
    ISolutionLoadTasksBarrierCookie SetTasksBarrier(Type owner, SolutionLoadTaskKinds kind, string description);

    ISolutionLoadTasksBarrierCookie SetTasksBarrier(SolutionLoadTaskKinds kind, string description) =>
      SetTasksBarrier(typeof(ISolutionLoadTasksScheduler), kind, description);
    /// <summary>The load task that runs now, null between tasks.</summary>
    JetBrains.DataFlow.IProperty<SolutionLoadTask> CurrentTask { get; }

    /// <summary>Whether loading has passed the stage.</summary>
    bool IsOccurred(SolutionLoadTaskKinds kind);

    /// <summary>How long the load tasks of each stage took so far.</summary>
    SolutionLoadTasksStatistics GetStatistics();
  }
}
