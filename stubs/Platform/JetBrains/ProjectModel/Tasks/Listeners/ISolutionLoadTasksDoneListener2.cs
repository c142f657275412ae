// Stand-in for the vendor platform's ISolutionLoadTasksDoneListener2: a solution component that
// works when the solution's load tasks are done (before those after Done).
using System.Collections.Generic;
using JetBrains.Lifetimes;

namespace JetBrains.ProjectModel.Tasks.Listeners
{
  public interface ISolutionLoadTasksDoneListener2
  {
    IEnumerable<SolutionLoadTasksListenerExecutionStep> OnSolutionLoadDone(OuterLifetime loadLifetime);
  }
}
