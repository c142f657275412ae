// Stand-in for the vendor platform's SolutionLoadTaskKinds: the stages of loading a solution, in
// the order they come; a task runs at the latest stage it names (Open alone: when the solution opens).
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
    /// <summary>When the solution's modules are ready for the code model.</summary>
    PreparePsiModules = AfterProjectsBackendLoaded,
    /// <summary>When the solution's components may serve the IDE.</summary>
    AvailableForProvideService = AfterProjectsBackendLoaded,
    /// <summary>When the editor's highlightings may update.</summary>
    UpdateHighlightings = Done
  }
}
