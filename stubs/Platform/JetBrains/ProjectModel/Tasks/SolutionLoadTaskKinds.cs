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
    CachesStart = 1 << 2,
    PreliminaryCreatingSolutionContainer = 1 << 3,
    PreCreatingSolutionContainer = 1 << 4,
    PreCreatedSolutionContainer = 1 << 5,
    AfterSolutionModelUpdated = 1 << 6,
    PreLoadAssemblyReferences = 1 << 7,
    PreLoadCachesForLibraries = 1 << 8,
    PreLoadingCaches = 1 << 9,
    PreInitializingModulesAndAssemblies = 1 << 10,
    PreCreatingPsiModules = 1 << 11,
    PreFoundPsiModules = 1 << 12,
    PreCharCaches = 1 << 13,
    AfterSolutionProjectsLoaded = 1 << 14,
    AfterProjectsBackendLoaded = 1 << 15,
    PostLoadCachesPerModule = 1 << 16,
    PostStartUpdatingCaches = 1 << 17,
    PostPerformingInit = 1 << 18,
    PsiFilesLoaded = 1 << 19,
    Ready = 1 << 20,
    Begin = 1 << 21,
    Done = 1 << 22,
    Finished = 1 << 23,
    Idle = 1 << 24,
    Activation = 1 << 25,
    AfterSolutionLoadedBackgroundLowPriority = 1 << 26,
    /// <summary>When the solution starts to load: loading goes on only once the task ran.</summary>
    PreventFurtherLoad = Preparing,
    /// <summary>When the solution's modules are ready for the code model.</summary>
    PreparePsiModules = AfterProjectsBackendLoaded,
    /// <summary>When the projects' files may be looked through.</summary>
    PrepareFiles = AfterProjectsBackendLoaded,
    /// <summary>When the solution's caches are loaded.</summary>
    LoadCachesDone = PostLoadCachesPerModule,
    /// <summary>When the code model may be read.</summary>
    PreparePSI = PsiFilesLoaded,
    /// <summary>When the solution's components may serve the IDE.</summary>
    AvailableForProvideService = AfterProjectsBackendLoaded,
    /// <summary>When the solution is loaded.</summary>
    AfterSolutionLoad = Done,
    /// <summary>When the solution is loaded.</summary>
    AfterSolutionLoaded = Done,
    /// <summary>After the solution is loaded.</summary>
    AfterDone = Finished,
    /// <summary>When the editor's highlightings may update.</summary>
    UpdateHighlightings = Done,
    /// <summary>Not a stage: marks the tasks that a barrier of PowerSave holds (the others pass it).</summary>
    PowerSave = 1 << 30
  }
}
