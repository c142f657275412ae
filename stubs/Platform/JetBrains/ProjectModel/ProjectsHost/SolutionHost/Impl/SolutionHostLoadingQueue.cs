// Stand-in for the vendor platform's loading queue of the solution host: the projects of the
// solution are read while it opens, before its components are created, so the queue is empty
// whenever a component asks and the action runs at once.
using System;

namespace JetBrains.ProjectModel.ProjectsHost.SolutionHost.Impl
{
  [SolutionComponent]
  public class SolutionHostLoadingQueue : ISolutionHostLoadingQueue
  {
    public void ExecuteWhenQueueIsEmpty(Action action) => action();
  }
}
