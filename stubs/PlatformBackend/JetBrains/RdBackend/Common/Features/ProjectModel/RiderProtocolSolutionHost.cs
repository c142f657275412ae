// Stand-in for the vendor platform's host of the protocol solution: each solution that the shell
// opens of itself is published to the IDE as an entry of the solution model (described as the
// backend's own, with its solution file or folder), for as long as it is open; a solution that the
// IDE asked for has the IDE's entry already, and one that its product publishes itself (its
// protocol solution put on it) is left to that product. The solution's container holds that entry
// and its documents model as components.
using JetBrains.Application;
using JetBrains.Lifetimes;
using System.Linq;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.ProjectsHost.Impl;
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
        var idesSolution = solution.TryGetComponent<Solution>();
        if (idesSolution != null)
        {
          solution.Container.Register(idesSolution.DocumentsOperationModel);
          return;
        }
        var id = nextId++;
        var mark = solution.SolutionMark;
        RdSolutionDescription description = mark is VirtualSolutionMark
          ? new RdVirtualSolution(mark.Directory.FullPath, mark.GetProjectLocations().Select(p => p.FullPath).ToList())
          : new RdExistingSolution(mark.Directory.FullPath) { SolutionName = { Value = mark.Location.Name } };
        var protocolSolution = new Solution(new RdProjectId(id.ToString()), new RdOpenSolution(description, isBackendOnly: true));
        solution.Container.Register(protocolSolution).Register(protocolSolution.DocumentsOperationModel);
        solutionModel.Solutions[id] = protocolSolution;
        solution.GetSolutionLifetimes().UntilSolutionCloseLifetime.OnTermination(() => solutionModel.Solutions.Remove(id));
      });
    }
  }
}
