// Stand-in for the vendor platform's ProjectModelExtensions of the backend: the IDE's protocol entry
// of the solution of a project-model element, as the services' helper of the same name finds it
// (for a solution itself, that overload of JetBrains.MelbeTra.Feature.Services.Protocol is the closer one).
using JetBrains.ProjectModel;
using JetBrains.Rider.Model;

namespace JetBrains.RdBackend.Common.Features
{
  public static class ProjectModelExtensions
  {
    public static Solution GetProtocolSolution(this IProjectModelElement element) =>
      JetBrains.MelbeTra.Feature.Services.Protocol.ProjectModelExtensions.GetProtocolSolution(element.GetSolution());
  }
}
