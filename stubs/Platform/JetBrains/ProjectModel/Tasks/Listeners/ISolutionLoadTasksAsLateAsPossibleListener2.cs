// Stand-in for the vendor platform's ISolutionLoadTasksAsLateAsPossibleListener2: a solution
// component that works after every other step of loading the solution.
using System.Collections.Generic;
using JetBrains.Lifetimes;

namespace JetBrains.ProjectModel.Tasks.Listeners
{
  public interface ISolutionLoadTasksAsLateAsPossibleListener2
  {
    IEnumerable<SolutionLoadTasksListenerExecutionStep> OnSolutionLoadAsLateAsPossible(OuterLifetime loadLifetime);
  }
}
