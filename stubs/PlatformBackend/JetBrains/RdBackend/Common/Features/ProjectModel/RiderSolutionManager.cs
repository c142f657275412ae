// Stand-in for the vendor platform's RiderSolutionManager: opens the solution that the IDE asks for
// (through the shell's solutions manager, with the IDE's entry of it among the solution's
// components) and closes it; the solution that the backend opened itself, and published under that
// entry, is not opened again. It holds the container of the open solution's components once
// composed, null while no solution is open.
using System.Threading.Tasks;
using JetBrains.Application;
using JetBrains.Application.Components;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Impl;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.RdBackend.Common.Features.ProjectModel.ProjectTemplates.Helpers;
using JetBrains.Rider.Model;
using JetBrains.Util;

namespace JetBrains.RdBackend.Common.Features.ProjectModel
{
  [ShellComponent]
  public class RiderSolutionManager
  {
    private readonly SolutionsManager mySolutionsManager;

    public RiderSolutionManager(Lifetime lifetime, SolutionsManager solutionsManager)
    {
      mySolutionsManager = solutionsManager;
      solutionsManager.RealSolution.Advise(lifetime, solution => SolutionContainerComposed.Value = (solution as SolutionElement)?.Container);
    }

    /// <summary>The open solution, null while none is open.</summary>
    public ISolution CurrentSolution => mySolutionsManager.Solution;

    public ISolution CurrentSolutionInstance => CurrentSolution;

    /// <summary>The scheduler of the work that opening a solution runs.</summary>
    public TaskScheduler TaskScheduler => TaskScheduler.Default;

    public IProperty<ComponentContainer> SolutionContainerComposed { get; } = new Property<ComponentContainer>("SolutionContainerComposed");

    /// <summary>Opens the solution of the mark under the IDE's entry; null when it could not be opened.</summary>
    public ISolution OpenSolution(ISolutionMark mark, Pair<Solution, SolutionOpenHelper> solutionAndHelper)
    {
      var protocolSolution = solutionAndHelper.First;
      foreach (var solution in new ISolution[] { mySolutionsManager.OpeningSolution, CurrentSolution })
        if (solution != null && ReferenceEquals(solution.TryGetComponent<Solution>(), protocolSolution))
          return solution;
      var opened = mySolutionsManager.OpenSolution(mark.Directory, protocolSolution);
      solutionAndHelper.Second?.AfterSolutionOpened(opened);
      return opened;
    }

    public void CloseSolution() => mySolutionsManager.CloseSolution();
  }
}
