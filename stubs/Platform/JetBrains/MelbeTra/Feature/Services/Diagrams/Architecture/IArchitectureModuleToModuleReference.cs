// Stand-in for the vendor platform's IArchitectureModuleToModuleReference: a project's reference to
// another on an architecture graph, weighed by how much the one uses the other.
using JetBrains.Application.UI.Diagramming.API;

namespace JetBrains.MelbeTra.Feature.Services.Diagrams.Architecture
{
  public interface IArchitectureModuleToModuleReference : IArchitectureGraphElement, IDiagramGraphEdge
  {
    int Weight { get; set; }
  }
}
