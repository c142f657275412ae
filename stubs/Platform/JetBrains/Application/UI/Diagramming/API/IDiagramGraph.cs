// Stand-in for the vendor platform's IDiagramGraph: a diagram's graph of nodes, edges and groups.
using System.Collections.Generic;

namespace JetBrains.Application.UI.Diagramming.API
{
  public interface IDiagramGraph
  {
    /// <summary>The nodes of the graph, its groups aside.</summary>
    IEnumerable<IDiagramGraphNode> Nodes { get; }
    IEnumerable<IDiagramGraphEdge> Edges { get; }
    IEnumerable<IDiagramGroupNode> GroupNodes { get; }
    void RemoveElement(IDiagramGraphElement element);
  }
}
