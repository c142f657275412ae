// Stand-in for the vendor platform's DiagramGraphBase: a diagram's graph that keeps its nodes, edges and
// groups, and the edges of each node.
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.UI.Diagramming.API;

namespace JetBrains.Application.UI.Diagramming
{
  public abstract class DiagramGraphBase : IDiagramGraph
  {
    private readonly List<IDiagramGraphNode> myNodes = new List<IDiagramGraphNode>();
    private readonly List<IDiagramGraphEdge> myEdges = new List<IDiagramGraphEdge>();
    private readonly List<IDiagramGroupNode> myGroupNodes = new List<IDiagramGroupNode>();

    public IEnumerable<IDiagramGraphNode> Nodes => myNodes;
    public IEnumerable<IDiagramGraphEdge> Edges => myEdges;
    public IEnumerable<IDiagramGroupNode> GroupNodes => myGroupNodes;

    /// <summary>A copy of the graph that holds the same elements, so that it can be compared with the graph after an edit.</summary>
    public abstract DiagramGraphBase Clone();

    protected void CopyTo(DiagramGraphBase graph)
    {
      graph.myNodes.AddRange(myNodes);
      graph.myEdges.AddRange(myEdges);
      graph.myGroupNodes.AddRange(myGroupNodes);
    }

    public void AddNode(IDiagramGraphNode node)
    {
      if (node is IDiagramGroupNode groupNode) myGroupNodes.Add(groupNode);
      else myNodes.Add(node);
    }

    public virtual void AddEdge(IDiagramGraphEdge edge) => myEdges.Add(edge);

    public virtual void RemoveEdge(IDiagramGraphEdge edge) => myEdges.Remove(edge);

    /// <summary>Removes the node with its edges, and from the groups that hold it.</summary>
    public void RemoveNode(IDiagramGraphNode node)
    {
      if (node == null) return;
      foreach (var edge in myEdges.Where(edge => Equals(edge.Source, node) || Equals(edge.Target, node)).ToList())
        RemoveEdge(edge);
      myNodes.Remove(node);
      if (node is IDiagramGroupNode groupNode) myGroupNodes.Remove(groupNode);
      foreach (var group in myGroupNodes) group.NestedElements.Remove(node);
    }

    public void RemoveElement(IDiagramGraphElement element)
    {
      if (element is IDiagramGraphEdge edge) RemoveEdge(edge);
      else if (element is IDiagramGraphNode node) RemoveNode(node);
    }
  }
}
