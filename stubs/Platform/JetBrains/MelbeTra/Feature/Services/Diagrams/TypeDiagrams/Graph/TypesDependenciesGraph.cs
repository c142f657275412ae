// Stand-in for the vendor platform's TypesDependenciesGraph: the graph of a type-dependency diagram, over the store of
// the dependencies found for its types.
using System.Linq;
using JetBrains.Application.UI.Diagramming;
using JetBrains.Application.UI.Diagramming.API;
using JetBrains.MelbeTra.Feature.Services.Diagrams.TypeDiagrams.Graph.Impl;
using JetBrains.MelbeTra.Feature.Services.Diagrams.TypeElementsDependencies;
using JetBrains.MelbeTra.Psi;

namespace JetBrains.MelbeTra.Feature.Services.Diagrams.TypeDiagrams.Graph
{
  public class TypesDependenciesGraph : DiagramGraphBase
  {
    public TypesDependenciesGraph(TypeElementsDependenciesStore store) => Store = store;

    public TypeElementsDependenciesStore Store { get; }

    public ITypeElementNode GetTypeElementNode(ITypeElement typeElement) =>
      Nodes.OfType<ITypeElementNode>().FirstOrDefault(node => Equals(node.TypeElement, typeElement));

    public ITypeElementNode GetOrAddTypeElementNode(ITypeElement typeElement)
    {
      var node = GetTypeElementNode(typeElement);
      if (node != null) return node;
      node = new TypeElementNode(typeElement);
      AddNode(node);
      return node;
    }

    public override void AddEdge(IDiagramGraphEdge edge)
    {
      base.AddEdge(edge);
      (edge.Source as TypeElementNode)?.OutgoingEdges.Add(edge);
      (edge.Target as TypeElementNode)?.IncomingEdges.Add(edge);
    }

    public override void RemoveEdge(IDiagramGraphEdge edge)
    {
      base.RemoveEdge(edge);
      (edge.Source as TypeElementNode)?.OutgoingEdges.Remove(edge);
      (edge.Target as TypeElementNode)?.IncomingEdges.Remove(edge);
    }

    public override DiagramGraphBase Clone()
    {
      var graph = new TypesDependenciesGraph(Store);
      CopyTo(graph);
      return graph;
    }
  }
}
