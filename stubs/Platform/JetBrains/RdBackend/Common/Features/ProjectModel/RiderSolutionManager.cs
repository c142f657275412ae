// Stand-in for the vendor platform's RiderSolutionManager: the container of the open solution's
// components once composed, null while no solution is open.
using JetBrains.Application;
using JetBrains.Application.Components;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Impl;

namespace JetBrains.RdBackend.Common.Features.ProjectModel
{
  [ShellComponent]
  public class RiderSolutionManager
  {
    private readonly SolutionsManager mySolutionsManager;

    public RiderSolutionManager(Lifetime lifetime, SolutionsManager solutionsManager)
    {
      mySolutionsManager = solutionsManager;
      solutionsManager.Solution.Advise(lifetime, solution => SolutionContainerComposed.Value = (solution as SolutionElement)?.Container);
    }

    /// <summary>The open solution, null while none is open.</summary>
    public ISolution CurrentSolution => mySolutionsManager.Solution.Value;

    public IProperty<ComponentContainer> SolutionContainerComposed { get; } = new Property<ComponentContainer>("SolutionContainerComposed");
  }
}
