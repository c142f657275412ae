// Stand-in for the vendor platform's SolutionLoadTaskKinds: the stages of loading a solution, in
// the order they come; a task runs at the latest stage it names (Open alone: when the solution opens).
using System;

namespace JetBrains.ProjectModel.Tasks
{
  [Flags]
  public enum SolutionLoadTaskKinds
  {
    Open = 1 << 0,
    AfterSolutionModelUpdated = 1 << 1,
    AfterSolutionProjectsLoaded = 1 << 2,
    AfterProjectsBackendLoaded = 1 << 3,
    Done = 1 << 4
  }
}
