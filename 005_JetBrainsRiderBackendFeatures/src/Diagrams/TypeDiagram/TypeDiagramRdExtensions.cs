/*
 * Converts a types dependency graph into the RD diagram model, identifying every node only by its
 * name. Edges and group members are rebuilt as fresh named nodes, so the receiving side must match
 * them to the node list by name.
 */
using System.Linq;
using JetBrains.Application.UI.Diagramming.API;
using JetBrains.Rider.Model;
using JetBrains.MelbeTra.Feature.Services.Diagrams.TypeDiagrams.Graph;

namespace JetBrains.Rider.Backend.Features.Diagrams.TypeDiagram
{
  public static class TypeDiagramRdExtensions
  {
    /// <summary>
    /// The fqn argument becomes the model's title; the provider passes the text from GetTitle.
    /// </summary>
    public static RdDiagramModel ToRdDiagramModel(this TypesDependenciesGraph graph, string fqn)
    {
      var nodes = graph.Nodes.Select(x => x.ToRdNamedNode()).ToList<RdDiagramNodeBase>();
      var edges = graph.Edges.Select(x => x.ToRdNamedEdge()).ToList();
      var groupNodes = graph.GroupNodes.Select(x => x.ToRdNamedGroupNode()).ToList();

      return new RdTypeDiagramModel(fqn, nodes, edges, groupNodes);
    }


    public static RdDiagramNamedNode ToRdNamedNode(this IDiagramGraphNode node)
    {
      return new RdDiagramNamedNode(node.Name);
    }

    public static RdDiagramEdge ToRdNamedEdge(this IDiagramGraphEdge edge)
    {
      return new RdDiagramEdge(-1, new RdDiagramNamedNode(edge.Source.Name), new RdDiagramNamedNode(edge.Target.Name));
    }
    
    public static RdDiagramGroupNode ToRdNamedGroupNode(this IDiagramGroupNode node)
    {
      // OfType keeps only nested graph nodes, so any other kind of nested element is dropped from
      // the group.
      return new RdDiagramGroupNode(0, node.NestedElements.OfType<IDiagramGraphNode>().Select(x => x.ToRdNamedNode()).ToList<RdDiagramNodeBase>());
    }
  }
}
