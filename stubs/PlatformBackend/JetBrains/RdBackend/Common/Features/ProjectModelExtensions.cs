// Stand-in for the vendor platform's ProjectModelExtensions of the backend: the IDE's protocol entry
// of the solution of a project-model element (for a solution itself, the overload of
// JetBrains.MelbeTra.Feature.Services.Protocol is the closer one).
using JetBrains.ProjectModel;
using JetBrains.Rider.Model;

namespace JetBrains.RdBackend.Common.Features
{
  public static class ProjectModelExtensions
  {
    public static Solution GetProtocolSolution(this IProjectModelElement element) => element.GetSolution().GetComponent<Solution>();
  }
}
