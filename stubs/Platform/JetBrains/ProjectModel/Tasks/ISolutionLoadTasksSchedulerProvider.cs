// Stand-in for the vendor platform's ISolutionLoadTasksSchedulerProvider: the scheduler of the load
// tasks of the open solution.
namespace JetBrains.ProjectModel.Tasks
{
  public interface ISolutionLoadTasksSchedulerProvider
  {
    /// <summary>The load task scheduler of the open solution, null while none is open.</summary>
    ISolutionLoadTasksScheduler TaskScheduler { get; }
  }
}
