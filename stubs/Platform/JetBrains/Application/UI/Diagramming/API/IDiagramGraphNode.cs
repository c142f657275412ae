// Stand-in for the vendor platform's IDiagramGraphNode: a node of a diagram's graph with its edges.
using System.Collections.Generic;

namespace JetBrains.Application.UI.Diagramming.API
{
  public interface IDiagramGraphNode : IDiagramGraphElement
  {
    IEnumerable<IDiagramGraphEdge> Incoming { get; }
    IEnumerable<IDiagramGraphEdge> Outgoing { get; }
  }
}
