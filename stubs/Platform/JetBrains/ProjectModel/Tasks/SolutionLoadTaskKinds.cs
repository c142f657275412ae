// Stand-in for the vendor platform's SolutionLoadTaskKinds: the stages of loading a solution, in
// the order they come; a task runs at the latest stage it names (Open alone: when the solution opens).
// PowerSave is a mark of a task, no stage.
using System;

namespace JetBrains.ProjectModel.Tasks
{
  [Flags]
  public enum SolutionLoadTaskKinds
  {
    Open = 1 << 0,
    Preparing = 1 << 1,
    AfterSolutionModelUpdated = 1 << 2,
    AfterSolutionProjectsLoaded = 1 << 3,
    AfterProjectsBackendLoaded = 1 << 4,
    Done = 1 << 5,
    Activation = 1 << 6,
    /// <summary>Not a stage: marks the tasks that a barrier of PowerSave holds (the others pass it).</summary>
    PowerSave = 1 << 8
  }
}
