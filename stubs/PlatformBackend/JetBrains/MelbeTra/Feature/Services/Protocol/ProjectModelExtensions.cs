// Stand-in for the vendor platform's ProjectModelExtensions: the IDE's protocol entry of a solution.
using JetBrains.ProjectModel;
using JetBrains.Rider.Model;

namespace JetBrains.MelbeTra.Feature.Services.Protocol
{
  public static class ProjectModelExtensions
  {
    public static Solution GetProtocolSolution(this ISolution solution) => solution.GetComponent<Solution>();
  }
}
