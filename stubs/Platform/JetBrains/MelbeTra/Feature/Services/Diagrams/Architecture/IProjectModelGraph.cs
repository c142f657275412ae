// Stand-in for the vendor platform's IProjectModelGraph: the nodes, edges and groups of a graph of the project model.
using System.Collections.Generic;
using JetBrains.Application.UI.Diagramming.API;

namespace JetBrains.MelbeTra.Feature.Services.Diagrams.Architecture
{
  public interface IProjectModelGraph
  {
    ICollection<IDiagramGraphNode> Nodes { get; }
    ICollection<IDiagramGraphEdge> Edges { get; }
    ICollection<IDiagramGroupNode> GroupNodes { get; }
  }
}
