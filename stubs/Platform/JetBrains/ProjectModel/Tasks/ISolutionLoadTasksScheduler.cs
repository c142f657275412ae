// Stand-in for the vendor platform's ISolutionLoadTasksScheduler: queues work for a stage of
// loading the solution.
namespace JetBrains.ProjectModel.Tasks
{
  public interface ISolutionLoadTasksScheduler
  {
    void EnqueueTask(SolutionLoadTask task);
  }
}
