// Stand-in for the vendor platform's TypeDependenciesDiagramManager: builds the graph of a type-dependency diagram
// from the dependencies that the searcher finds for its types.
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.Progress;
using JetBrains.MelbeTra.Feature.Services.Diagrams.TypeDiagrams.Graph;
using JetBrains.MelbeTra.Feature.Services.Diagrams.TypeDiagrams.Graph.Impl;
using JetBrains.MelbeTra.Feature.Services.Diagrams.TypeElementsDependencies;
using JetBrains.MelbeTra.Psi;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.Diagrams.TypeDiagrams
{
  [SolutionComponent]
  public class TypeDependenciesDiagramManager
  {
    private readonly TypeDependenciesSearcher mySearcher;

    public TypeDependenciesDiagramManager(TypeDependenciesSearcher searcher) => mySearcher = searcher;

    public TypesDependenciesGraph BuildTypesDiagramGraph(ICollection<ITypeElement> typeElements, IProgressIndicator progress)
    {
      var store = new TypeElementsDependenciesStore();
      mySearcher.Execute(store, typeElements, progress);
      var graph = new TypesDependenciesGraph(store);
      UpdateGraph(store, graph, typeElements, new List<ITypeElementNode>());
      return graph;
    }

    /// <summary>Puts the types on the graph (without the nodes to remove) and the dependencies of the store between the
    /// graph's types.</summary>
    public void UpdateGraph(TypeElementsDependenciesStore store, TypesDependenciesGraph graph, ICollection<ITypeElement> typeElements,
      ICollection<ITypeElementNode> nodesToRemove)
    {
      foreach (var node in nodesToRemove) graph.RemoveNode(node);
      foreach (var typeElement in typeElements.Where(typeElement => typeElement != null)) graph.GetOrAddTypeElementNode(typeElement);
      foreach (var node in graph.Nodes.OfType<ITypeElementNode>().ToList())
      foreach (var dependency in store.GetDependencies(node.TypeElement))
      {
        var target = graph.GetTypeElementNode(dependency.TargetTypeElement);
        if (target == null || graph.Edges.OfType<ITypesRelationEdge>().Any(edge => edge.Dependency == dependency)) continue;
        graph.AddEdge(new TypesRelationEdge(node, target, dependency));
      }
    }
  }
}
