// Stand-in for the vendor platform's ProjectModelExtensions: the IDE's protocol entry of a solution
// (the one put on the solution by a product that publishes it itself, else the solution's own).
using JetBrains.ProjectModel;
using JetBrains.Rider.Model;
using JetBrains.Util;

namespace JetBrains.MelbeTra.Feature.Services.Protocol
{
  public static class ProjectModelExtensions
  {
    public static Solution GetProtocolSolution(this ISolution solution) =>
      (solution as IUserDataHolder)?.GetData(ProtocolExtensions.ProtocolSolutionKey) ?? solution.GetComponent<Solution>();
  }
}
