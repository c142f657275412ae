// Stand-in for the vendor platform's SolutionHostCachingManager: the base of a product's manager of
// its open solution. It opens the solution of a mark through the shell's solutions manager (a
// solution file opens the folder it is in), lets the product prepare the solution before its
// components are created, and ends the solution's loading once they are.
using System.Collections.Generic;
using JetBrains.Application.changes;
using JetBrains.Application.Components;
using JetBrains.Application.Environment;
using JetBrains.Application.SynchronizationPoint;
using JetBrains.Application.Threading;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel.Impl;
using JetBrains.ProjectModel.Platforms;
using JetBrains.ProjectModel.ProjectsHost.Impl;
using JetBrains.ProjectModel.ProjectsHost.SolutionHost.Progress;
using JetBrains.ProjectModel.Tasks;
using JetBrains.Util;

namespace JetBrains.ProjectModel.ProjectsHost.SolutionHost.Impl
{
  public abstract class SolutionHostCachingManager
  {
    private readonly Lifetime myLifetime;
    private readonly ILogger myLogger;
    private readonly SolutionsManager mySolutionsManager;
    private readonly ISolutionLoadTasksSchedulerProvider mySchedulerProvider;

    protected SolutionHostCachingManager(Lifetime lifetime, IShellLocks locks, ILogger logger, ShellPartCatalogSet catalogueSet,
      IComponentContainer componentContainer, SynchronizationPoints syncPoints, ChangeManager changeManager, IPlatformManager platformManager,
      SolutionMarkFactory solutionMarkFactory, SolutionLoadProgress solutionLoadProgress, ISolutionLoadTasksSchedulerProvider schedulerProvider,
      IEnumerable<IQuerySolutionCloseHandler> querySolutionCloseHandlers,
      IEnumerable<ISolutionInstanceComponentContainerExtender> solutionInstanceComponentContainerExtenders,
      IEnumerable<ISolutionComponentContainerExtender> solutionComponentContainerExtenders)
    {
      myLifetime = lifetime;
      myLogger = logger;
      mySolutionsManager = componentContainer.GetComponent<SolutionsManager>();
      mySchedulerProvider = schedulerProvider;
    }

    /// <summary>The open solution, null while none is open.</summary>
    public ISolution CurrentSolution => mySolutionsManager.Solution;

    /// <summary>The instance of the solution this manager opened, null while none is open.</summary>
    public SolutionInstance CurrentSolutionInstance { get; private set; }

    public ISolutionLoadTasksScheduler TaskScheduler => mySchedulerProvider.TaskScheduler;

    /// <summary>Opens the solution of the mark; the cookie goes to the product's preparation of it.</summary>
    public void OpenSolution(ISolutionMark solutionMark, object cookie)
    {
      var location = solutionMark.Location;
      var directory = location.ExistsFile ? location.Parent : location;
      using var loading = myLifetime.CreateNested();
      mySolutionsManager.OpenSolution(directory, solution =>
      {
        CurrentSolutionInstance = new SolutionInstance(solution);
        PrepareSolutionToOpen(loading.Lifetime, solutionMark, solution, CurrentSolutionInstance, cookie);
      });
      myLogger.Info($"Opened {solutionMark}");
    }

    public void CloseSolution()
    {
      mySolutionsManager.CloseSolution();
      CurrentSolutionInstance = null;
    }

    /// <summary>Prepares the solution before its components are created; the loading lifetime ends once they are.</summary>
    protected virtual void PrepareSolutionToOpen(Lifetime solutionLoadingLifetime, ISolutionMark solutionMark, SolutionElement solutionElement,
      SolutionInstance solutionInstance, object cookie)
    {
    }
  }
}
