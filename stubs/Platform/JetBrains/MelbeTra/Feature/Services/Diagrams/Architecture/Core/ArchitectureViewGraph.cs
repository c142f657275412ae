// Stand-in for the vendor platform's view of an architecture graph: the nodes of the projects in its
// scope (with those a compared file had when it shows the difference), the references between them,
// and the solution folders that hold them (references through projects outside the scope are not drawn).
using System.Collections.Generic;
using JetBrains.Application.UI.Diagramming.API;
using JetBrains.MelbeTra.Feature.Services.Diagrams.Architecture.Graph;
using JetBrains.MelbeTra.Feature.Services.Diagrams.Architecture.Utils;

namespace JetBrains.MelbeTra.Feature.Services.Diagrams.Architecture.Core
{
  public class ArchitectureViewGraph : IArcitectureViewGraph
  {
    public ICollection<IDiagramGraphNode> Nodes { get; } = new List<IDiagramGraphNode>();
    public ICollection<IDiagramGraphEdge> Edges { get; } = new List<IDiagramGraphEdge>();
    public ICollection<IDiagramGroupNode> GroupNodes { get; } = new List<IDiagramGroupNode>();

    public GraphDiff GetDiff(IArcitectureViewGraph newView) => ProjectModelGraphUtils.GetDiff(this, newView);
  }
}
