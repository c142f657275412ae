// Stand-in for the vendor platform's ISolutionLoadTasksScheduler: runs the tasks of loading a
// solution stage by stage; a barrier holds the stages from the one given on.
using System;

namespace JetBrains.ProjectModel.Tasks
{
  public interface ISolutionLoadTasksScheduler
  {
    ISolutionLoadTasksBarrierCookie SetTasksBarrier(Type owner, SolutionLoadTaskKinds kind, string description);
  }
}
