// Stand-in for the vendor platform's ProjectModelExtensions: the IDE's protocol entry of a solution
// (the one put on the solution by a product that publishes it itself, else the solution's own), and
// the solution's id in the IDE's project view.
using JetBrains.ProjectModel;
using JetBrains.Rider.Model;
using JetBrains.Util;

namespace JetBrains.MelbeTra.Feature.Services.Protocol
{
  public static class ProjectModelExtensions
  {
    public static Solution GetProtocolSolution(this ISolution solution) =>
      (solution as IUserDataHolder)?.GetData(ProtocolExtensions.ProtocolSolutionKey) ?? solution.GetComponent<Solution>();

    /// <summary>The solution's id in the IDE's project view, as the protocol names projects.</summary>
    public static string GetRdProjectId(this ISolution solution) =>
      solution.GetComponent<JetBrains.RdBackend.Common.Features.ProjectModel.View.ProjectModelViewHost>().GetIdByItem(solution).ToString();
  }
}
