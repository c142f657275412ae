/*
 * Expands a diagram by adding, for each selected node, every type that the graph's dependency
 * store lists as a target of that node's type. Each node is resolved back to a type element by CLR
 * name and module id. The add-element handler does the actual insertion, and the change is
 * reported as one diff against a snapshot taken before any edits.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.Diagrams.TypeDiagrams;
using JetBrains.MelbeTra.Feature.Services.Diagrams.TypeDiagrams.Graph;
using JetBrains.MelbeTra.Psi;
using JetBrains.Rider.Backend.Platform.Icons;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.Diagrams.TypeDiagram.Handlers
{
  [SolutionComponent]
  public class RiderAddAllReferencedTypesHandler
  {
    [NotNull] private readonly ISolution mySolution;
    [NotNull] private readonly RiderAddElementHandler myAddElementHandler;
    [NotNull] private readonly IconHost myIconHost;

    public RiderAddAllReferencedTypesHandler([NotNull] ISolution solution, [NotNull] RiderAddElementHandler addElementHandler, [NotNull] IconHost iconHost)
    {
      mySolution = solution;
      myAddElementHandler = addElementHandler;
      myIconHost = iconHost;
    }

    public RdTypeDependencyDiagramDiffModel AddAllReferencedTypesToGraph([NotNull] string fqn, [NotNull] IEnumerable<RdDiagramClrNode> nodes, 
                                                                            [NotNull] TypesDependenciesGraph graph)
    {
      // The snapshot is taken once, so the returned diff covers the additions from every node
      // rather than from a single handler call.
      var oldGraph = (TypesDependenciesGraph)graph.Clone();
      
      foreach (var rdDiagramClrNode in nodes)
      {
        var typeElement = RiderTypeDependencyDiagramUtil.GetTypeElement(mySolution, rdDiagramClrNode.ClrFullName, rdDiagramClrNode.PsiModuleId);
        var nestedElements = graph.Store.GetTargets(typeElement);
        myAddElementHandler.AddTypeElementsToGraph(fqn, nestedElements, graph);
      }
      return TypeDependencyDiagramUtils.GetDiff(oldGraph, graph).ToRdTypeDependencyDiagramDiffModel(myIconHost, fqn);
    }
  }
}
