// Stand-in for the vendor platform's SolutionHostManager: the host of the open solution, with the
// scheduler of its load tasks.
using JetBrains.Application;
using JetBrains.ProjectModel.Tasks;

namespace JetBrains.ProjectModel.ProjectsHost.SolutionHost.Impl
{
  [ShellComponent]
  public class SolutionHostManager : ISolutionLoadTasksSchedulerProvider
  {
    private readonly SolutionsManager mySolutionsManager;

    public SolutionHostManager(SolutionsManager solutionsManager) { mySolutionsManager = solutionsManager; }

    /// <summary>The load task scheduler of the open solution, null while none is open.</summary>
    public SolutionLoadTasksScheduler TaskScheduler => mySolutionsManager.Solution?.TryGetComponent<SolutionLoadTasksScheduler>();

    ISolutionLoadTasksScheduler ISolutionLoadTasksSchedulerProvider.TaskScheduler => TaskScheduler;
  }
}
