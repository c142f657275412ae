// Stand-in for the vendor platform's ProjectModelExtensions of the backend: the IDE's protocol entry
// of a solution (as the services' helpers of the same name find it).
using JetBrains.ProjectModel;
using JetBrains.Rider.Model;

namespace JetBrains.RdBackend.Common.Features
{
  public static class ProjectModelExtensions
  {
    public static Solution GetProtocolSolution(this ISolution solution) => JetBrains.MelbeTra.Feature.Services.Protocol.ProjectModelExtensions.GetProtocolSolution(solution);
  }
}
