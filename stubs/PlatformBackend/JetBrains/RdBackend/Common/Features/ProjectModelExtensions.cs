// Stand-in for the vendor platform's ProjectModelExtensions of the backend: the IDE's protocol entry
// of a solution.
using JetBrains.ProjectModel;
using JetBrains.Rider.Model;

namespace JetBrains.RdBackend.Common.Features
{
  public static class ProjectModelExtensions
  {
    public static Solution GetProtocolSolution(this ISolution solution) => solution.GetComponent<Solution>();
  }
}
