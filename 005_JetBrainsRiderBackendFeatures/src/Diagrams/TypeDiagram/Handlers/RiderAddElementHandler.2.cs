/*
 * Adds a set of types to a dependency diagram and reports the change as a diff for the client. It
 * first runs the dependency searcher over the given types to fill the graph's store. It then
 * rebuilds the graph from the types already shown plus the new ones. Finally it regroups by
 * project structure and then by namespaces, and compares the result with a clone taken at the
 * start.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.Parts;
using JetBrains.Application.Progress;
using JetBrains.Application.UI.Diagramming.API;
using JetBrains.Rider.Backend.Platform.Icons;
using JetBrains.Rider.Backend.Resources;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.Diagrams.Architecture;
using JetBrains.MelbeTra.Feature.Services.Diagrams.Architecture.Grouping;
using JetBrains.MelbeTra.Feature.Services.Diagrams.TypeDiagrams;
using JetBrains.MelbeTra.Feature.Services.Diagrams.TypeDiagrams.Graph;
using JetBrains.MelbeTra.Feature.Services.Diagrams.TypeElementsDependencies;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Caches;
using JetBrains.MelbeTra.Psi.Files;
using JetBrains.Rider.Model;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Diagrams.TypeDiagram.Handlers
{
  [SolutionComponent(Instantiation.ContainerAsyncPrimaryThread)]
  public class RiderAddElementHandler
  {
    private readonly ISolution mySolution;
    private readonly TypeDependenciesDiagramManager myTypeDependenciesDiagramManager;
    private readonly TypeDependenciesSearcher mySearcher;
    private readonly GraphGroupingManager myGraphGroupingManager;
    private IconHost myIconHost;

    public RiderAddElementHandler(ISolution solution, TypeDependenciesDiagramManager typeDependenciesDiagramManager,
                                  TypeDependenciesSearcher typeDependenciesSearcher, GraphGroupingManager graphGroupingManager,
                                  IconHost iconHost)
    {
      mySolution = solution;
      myTypeDependenciesDiagramManager = typeDependenciesDiagramManager;
      mySearcher = typeDependenciesSearcher;
      myGraphGroupingManager = graphGroupingManager;
      myIconHost = iconHost;
    }

    public RdTypeDependencyDiagramDiffModel AddTypeElementsToGraph([NotNull] string fqn, [NotNull] IEnumerable<ITypeElement> typeElements, [NotNull] TypesDependenciesGraph graph)
    {
      // Snapshot taken before any change; GetDiff at the end compares it with the changed graph.
      var clone = (TypesDependenciesGraph) graph.Clone();

      var store = graph.Store;

      // The search runs as a cancelable task on the single-threaded UI task executor, with
      // Search_Text as its title.
      var uiExecutor = Shell.Instance.GetComponent<JetBrains.Application.UI.Progress.UITaskExecutor>().SingleThreaded;
      using (ReadLockCookie.Create())
      using (var commitCookie = CommitCookie.AssertCommitted(mySolution).WaitForCaches(Strings.Search_Text))
      {
        uiExecutor.ExecuteTask(Strings.Search_Text, TaskCancelable.Yes, pro =>
        {
          // The search reads the PSI, so the task body holds its own read lock while it runs.
          using (ReadLockCookie.Create())
          {
            pro.TaskName = Strings.UpdateTypeDependenciesMap_Text.Decapitalize();
            mySearcher.Execute(store, typeElements.AsCollection(), pro);
          }
        });
      }
      // The types of the existing nodes are kept, so UpdateGraph works on the full set and not
      // just the new types. Adding a type that is already shown changes nothing, because the set
      // ignores duplicates.
      var typesInGraph = graph.Nodes.OfType<ITypeElementNode>().Select(node => node.TypeElement).ToSet();
      foreach (var typeElement in typeElements)
      {
        typesInGraph.Add(typeElement);
      }
      myTypeDependenciesDiagramManager.UpdateGraph(store, graph, typesInGraph, new List<ITypeElementNode>() );
      // Project-structure grouping is applied first, then namespace grouping, in the order of
      // these two calls.
      myGraphGroupingManager.GroupGraph(graph, ArchitectureGroupings.ProjectStructure);
      myGraphGroupingManager.GroupGraph(graph, ArchitectureGroupings.Namespaces);
      var diffs = TypeDependencyDiagramUtils.GetDiff(clone, graph);
      return diffs.ToRdTypeDependencyDiagramDiffModel(myIconHost, fqn);
    }
  }
}
