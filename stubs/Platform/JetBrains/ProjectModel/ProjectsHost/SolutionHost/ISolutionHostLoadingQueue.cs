// Stand-in for the vendor platform's ISolutionHostLoadingQueue: the queue of the solution host's
// project loading.
using System;

namespace JetBrains.ProjectModel.ProjectsHost.SolutionHost
{
  public interface ISolutionHostLoadingQueue
  {
    /// <summary>Runs the action once no project is loading.</summary>
    void ExecuteWhenQueueIsEmpty(Action action);
  }
}
