// Stand-in for the vendor platform's IProjectModelEdge: an edge of a project-model graph and how it
// differs from a saved graph.
using JetBrains.Application.UI.Diagramming;
using JetBrains.Application.UI.Diagramming.API;

namespace JetBrains.MelbeTra.Feature.Services.Diagrams.Architecture
{
  public interface IProjectModelEdge : IDiagramGraphEdge
  {
    ElementKind Kind { get; }
  }
}
