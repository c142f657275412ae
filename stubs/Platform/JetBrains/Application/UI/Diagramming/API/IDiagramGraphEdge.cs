// Stand-in for the vendor platform's IDiagramGraphEdge: an edge of a diagram's graph.
namespace JetBrains.Application.UI.Diagramming.API
{
  public interface IDiagramGraphEdge : IDiagramGraphElement
  {
    IDiagramGraphNode Source { get; }
    IDiagramGraphNode Target { get; }
  }
}
