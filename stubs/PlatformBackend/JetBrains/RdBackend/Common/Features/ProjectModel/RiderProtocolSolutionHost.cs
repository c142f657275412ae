// Stand-in for the vendor platform's host of the protocol solution: each solution that the shell
// opens is published to the IDE as an entry of the solution model (opened from its folder), for as long as it is open; the
// solution's container holds that entry and its documents model as components.
using JetBrains.Application;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rider.Model;

namespace JetBrains.RdBackend.Common.Features.ProjectModel
{
  [ShellComponent]
  public class RiderProtocolSolutionHost
  {
    public RiderProtocolSolutionHost(Lifetime lifetime, SolutionsManager solutionsManager, SolutionModel solutionModel)
    {
      var nextId = 0;
      solutionsManager.SolutionContainerCreated.Advise(lifetime, solution =>
      {
        var id = nextId++;
        var protocolSolution = new Solution(new SolutionOpenStrategy(new RdExistingSolution(solution.SolutionDirectory.FullPath)));
        solutionModel.Solutions[id] = protocolSolution;
        solution.GetSolutionLifetimes().UntilSolutionCloseLifetime.OnTermination(() => solutionModel.Solutions.Remove(id));
        solution.Container.Register(protocolSolution).Register(protocolSolution.DocumentsOperationModel);
      });
    }
  }
}
