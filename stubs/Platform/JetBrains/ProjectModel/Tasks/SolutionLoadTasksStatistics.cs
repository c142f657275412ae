// Stand-in for the vendor platform's statistics of the solution's load tasks: how long the tasks of
// each stage took.
using System;
using System.Collections.Generic;

namespace JetBrains.ProjectModel.Tasks
{
  public sealed class SolutionLoadTasksStatistics
  {
    public SolutionLoadTasksStatistics(IReadOnlyDictionary<SolutionLoadTaskKinds, TimeSpan> tasks) { Tasks = tasks; }

    public IReadOnlyDictionary<SolutionLoadTaskKinds, TimeSpan> Tasks { get; }
  }
}
