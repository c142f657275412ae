// Stand-in for the vendor platform's ISolutionLoadTasksAfterDoneListener2: a solution component
// that works once the solution's load tasks are done.
using System.Collections.Generic;
using JetBrains.Lifetimes;

namespace JetBrains.ProjectModel.Tasks.Listeners
{
  public interface ISolutionLoadTasksAfterDoneListener2
  {
    IEnumerable<SolutionLoadTasksListenerExecutionStep> OnSolutionLoadAfterDone(OuterLifetime loadLifetime);
  }
}
