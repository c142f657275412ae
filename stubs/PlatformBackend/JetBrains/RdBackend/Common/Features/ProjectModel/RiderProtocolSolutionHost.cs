// Stand-in for the vendor platform's host of the protocol solution: each solution that the shell
// opens is published to the IDE as an entry of the solution model, for as long as it is open; the
// solution's container holds that entry and its documents model as components. A solution that
// its product publishes itself (its protocol solution put on it) is left to that product.
using JetBrains.Application;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Feature.Services.Protocol;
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
        if (solution.GetData(ProtocolExtensions.ProtocolSolutionKey) != null) return;
        var id = nextId++;
        var description = new RdExistingSolution(solution.SolutionDirectory.FullPath);
        description.SolutionName.Value = solution.Name;
        var protocolSolution = new Solution(new RdProjectId(id.ToString()), new RdOpenSolution(description, false));
        solutionModel.Solutions[id] = protocolSolution;
        solution.GetSolutionLifetimes().UntilSolutionCloseLifetime.OnTermination(() => solutionModel.Solutions.Remove(id));
        solution.Container.Register(protocolSolution).Register(protocolSolution.DocumentsOperationModel);
      });
    }
  }
}
