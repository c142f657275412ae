// Stand-in for the vendor platform's TypeDependencyDiagramUtils: what an edit of a type-dependency diagram changed.
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.UI.Diagramming;
using JetBrains.Application.UI.Diagramming.API;
using JetBrains.MelbeTra.Feature.Services.Diagrams.Architecture.Graph;

namespace JetBrains.MelbeTra.Feature.Services.Diagrams.TypeDiagrams
{
  public static class TypeDependencyDiagramUtils
  {
    public static GraphDiff GetDiff(DiagramGraphBase oldGraph, DiagramGraphBase newGraph)
    {
      var oldElements = Elements(oldGraph).ToHashSet();
      var newElements = Elements(newGraph).ToHashSet();
      var diff = new GraphDiff();
      diff.NewElements.AddRange(newElements.Where(element => !oldElements.Contains(element)));
      diff.ElementsToRemove.AddRange(oldElements.Where(element => !newElements.Contains(element)));
      return diff;
    }

    private static IEnumerable<IDiagramGraphElement> Elements(IDiagramGraph graph) =>
      graph.Nodes.Cast<IDiagramGraphElement>().Concat(graph.Edges).Concat(graph.GroupNodes);
  }
}
