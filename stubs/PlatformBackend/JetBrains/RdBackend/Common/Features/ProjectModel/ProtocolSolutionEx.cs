// Stand-in for the vendor platform's protocol entry of a solution, as this namespace of the
// backend offers it (other versions of the platform offer it in other namespaces; where a file
// imports one of those too, their non-generic method is the one taken), found as the services find it.
using JetBrains.ProjectModel;
using JetBrains.Rider.Model;

namespace JetBrains.RdBackend.Common.Features.ProjectModel
{
  public static class ProtocolSolutionEx
  {
    public static Solution GetProtocolSolution<TSolution>(this TSolution solution) where TSolution : ISolution =>
      JetBrains.MelbeTra.Feature.Services.Protocol.ProjectModelExtensions.GetProtocolSolution(solution);
  }
}
