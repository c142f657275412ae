// Stand-in for the vendor build system's DirectedGraphWithEdges: a directed graph whose nodes are keys
// of their own and whose edges carry data; adding an edge adds its nodes. Removing a node from
// Nodes leaves its edges as they are.
using System.Collections.Generic;
using System.Linq;

namespace JetBrains.Build.Running.Storage
{
  public class DirectedGraphWithEdges<TNode, TEdge>
  {
    private readonly Dictionary<TNode, Dictionary<TNode, TEdge>> myOutgoing = new Dictionary<TNode, Dictionary<TNode, TEdge>>();

    public HashSet<TNode> Nodes { get; } = new HashSet<TNode>();

    public void AddDependency(TNode from, TNode to, TEdge data)
    {
      Nodes.Add(from);
      Nodes.Add(to);
      if (!myOutgoing.TryGetValue(from, out var edges)) myOutgoing[from] = edges = new Dictionary<TNode, TEdge>();
      edges[to] = data;
    }

    /// <summary>The data of the edge between the nodes, or the default where there is none.</summary>
    public TEdge TryGetEdgeData(TNode from, TNode to) =>
      myOutgoing.TryGetValue(from, out var edges) && edges.TryGetValue(to, out var data) ? data : default;

    public IEnumerable<Edge> OutgoingEdges(TNode node) =>
      myOutgoing.TryGetValue(node, out var edges) ? edges.Select(e => new Edge(node, e.Key, e.Value)) : Enumerable.Empty<Edge>();

    public IEnumerable<TNode> Outgoing(TNode node) => OutgoingEdges(node).Select(e => e.To);

    public IEnumerable<TNode> Incoming(TNode node) =>
      myOutgoing.Where(pair => pair.Value.ContainsKey(node)).Select(pair => pair.Key);

    public sealed class Edge
    {
      public Edge(TNode from, TNode to, TEdge data)
      {
        From = from;
        To = to;
        Data = data;
      }

      public TNode From { get; }
      public TNode To { get; }
      public TEdge Data { get; }
    }
  }
}
