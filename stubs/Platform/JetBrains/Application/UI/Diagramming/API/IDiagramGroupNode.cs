// Stand-in for the vendor platform's IDiagramGroupNode: a group of a diagram's graph and what it holds.
using System.Collections.Generic;

namespace JetBrains.Application.UI.Diagramming.API
{
  public interface IDiagramGroupNode : IDiagramGraphNode
  {
    ICollection<IDiagramGraphElement> NestedElements { get; }
    /// <summary>How deep the group nests in other groups (0 at the top).</summary>
    int Level => 0;
    /// <summary>A group has no edges of its own.</summary>
    IEnumerable<IDiagramGraphEdge> IDiagramGraphNode.Incoming => System.Array.Empty<IDiagramGraphEdge>();
    IEnumerable<IDiagramGraphEdge> IDiagramGraphNode.Outgoing => System.Array.Empty<IDiagramGraphEdge>();
  }
}
