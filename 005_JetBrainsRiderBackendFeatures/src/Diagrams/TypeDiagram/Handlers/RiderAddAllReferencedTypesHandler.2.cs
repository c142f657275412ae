/*
 * For each diagram node sent by the client, this resolves its type element and takes that type's
 * targets from the graph's dependency store. It adds those targets through RiderAddElementHandler,
 * then returns a single diff covering everything added.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.Parts;
using JetBrains.ProjectModel;
using JetBrains.Rider.Backend.Platform.Icons;
using JetBrains.MelbeTra.Feature.Services.Diagrams.TypeDiagrams;
using JetBrains.MelbeTra.Feature.Services.Diagrams.TypeDiagrams.Graph;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Caches;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.Diagrams.TypeDiagram.Handlers
{
  [SolutionComponent(Instantiation.ContainerAsyncPrimaryThread)]
  public class RiderAddAllReferencedTypesHandler
  {
    private readonly ISolution mySolution;
    private readonly RiderAddElementHandler myAddElementHandler;
    private IconHost myIconHost;

    public RiderAddAllReferencedTypesHandler(ISolution solution, RiderAddElementHandler addElementHandler, IconHost iconHost)
    {
      mySolution = solution;
      myAddElementHandler = addElementHandler;
      myIconHost = iconHost;
    }

    public RdTypeDependencyDiagramDiffModel AddAllReferencedTypesToGraph([NotNull] string fqn, [NotNull] IEnumerable<RdDiagramClrNode> nodes, [NotNull] TypesDependenciesGraph graph)
    {
      // The clone is taken once, before the loop, so the final diff spans the additions for every
      // node, not just the last one.
      var clone = (TypesDependenciesGraph) graph.Clone();

      foreach (var node in nodes)
      {
        // The lookup uses the node's CLR full name and PSI module id. GetTypeElement yields null
        // when the module id is unknown.
        var typeElement = RiderTypeDependencyDiagramUtil.GetTypeElement(mySolution, node.ClrFullName, node.PsiModuleId) ;
        var targets = graph.Store.GetTargets(typeElement);
        // The diff this call returns is dropped. The call changes graph in place, and the
        // comparison after the loop relies on that.
        myAddElementHandler.AddTypeElementsToGraph(fqn, targets, graph);
      }

      var diffs = TypeDependencyDiagramUtils.GetDiff(clone, graph);
      return diffs.ToRdTypeDependencyDiagramDiffModel(myIconHost, fqn);
    }

  }
}
