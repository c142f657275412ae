/*
 * Adds type elements to a type dependency graph and returns the change as a model for the
 * frontend. It first fills the graph's dependency store for the new types in a cancelable
 * single-threaded task under a read lock. It then rebuilds the graph from the store over both the
 * types already shown and the new ones, groups it by project structure and then by namespace, and
 * diffs the result against a clone taken at the start.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.Progress;
using JetBrains.Application.UI.Progress;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.Diagrams.Architecture;
using JetBrains.MelbeTra.Feature.Services.Diagrams.Architecture.Grouping;
using JetBrains.MelbeTra.Feature.Services.Diagrams.TypeDiagrams;
using JetBrains.MelbeTra.Feature.Services.Diagrams.TypeDiagrams.Graph;
using JetBrains.MelbeTra.Feature.Services.Diagrams.TypeElementsDependencies;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Files;
using JetBrains.Rider.Backend.Platform.Icons;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Diagrams.TypeDiagram.Handlers
{
  [SolutionComponent]
  public class RiderAddElementHandler
  {
    [NotNull] private readonly ISolution mySolution;
    [NotNull] private readonly TypeDependenciesDiagramManager myTypeDependenciesDiagramManager;
    [NotNull] private readonly TypeDependenciesSearcher myTypeDependenciesSearcher;
    [NotNull] private readonly GraphGroupingManager myGraphGroupingManager;

    [NotNull] private readonly IconHost myIconHost;

    public RiderAddElementHandler([NotNull] ISolution solution,
                                      [NotNull] TypeDependenciesDiagramManager typeDependenciesDiagramManager,
                                      [NotNull] TypeDependenciesSearcher typeDependenciesSearcher,
                                      [NotNull] GraphGroupingManager graphGroupingManager,
                                      [NotNull] IconHost iconHost)
    {
      mySolution = solution;
      myTypeDependenciesDiagramManager = typeDependenciesDiagramManager;
      myTypeDependenciesSearcher = typeDependenciesSearcher;
      myGraphGroupingManager = graphGroupingManager;
      myIconHost = iconHost;
    }
    
    public RdTypeDependencyDiagramDiffModel AddTypeElementsToGraph([NotNull] string fqn, [NotNull] IEnumerable<ITypeElement> typeElements, 
                                                                    [NotNull] TypesDependenciesGraph graph)
    {
      var oldGraph = (TypesDependenciesGraph)graph.Clone();

      var store = graph.Store;

      var executor = Shell.Instance.GetComponent<UITaskExecutor>().SingleThreaded;
      // The search waits for caches and asserts that documents are committed, so dependency
      // results reflect the current code.
      using (CommitCookie.AssertCommitted(mySolution).WaitForCaches(Strings.Search_Text, null))
      {
        executor.ExecuteTask(Strings.Search_Text, TaskCancelable.Yes, pro =>
        {
          ReadLockCookie.Execute(() =>
          {
            pro.TaskName = Strings.UpdateTypeDependenciesMap_Text.Decapitalize();
            myTypeDependenciesSearcher.Execute(store, typeElements.AsCollection(), pro);
          });
        });
      }
      
      // Nodes already in the graph are kept alongside the new types; because a set is used,
      // passing a type that is already shown adds no duplicate.
      var existingTypeElements = graph.Nodes.OfType<ITypeElementNode>().Select(node => node.TypeElement).ToSet();
      foreach (var typeElement in typeElements)
      {
        existingTypeElements.Add(typeElement);
      }

      myTypeDependenciesDiagramManager.UpdateGraph(store, graph, existingTypeElements, new List<ITypeElementNode>());

      // Project structure grouping runs before namespace grouping, and the diff is taken after
      // both, so grouping changes are part of the returned model.
      myGraphGroupingManager.GroupGraph(graph, ArchitectureGroupings.ProjectStructure);
      myGraphGroupingManager.GroupGraph(graph, ArchitectureGroupings.Namespaces); 
      return TypeDependencyDiagramUtils.GetDiff(oldGraph, graph).ToRdTypeDependencyDiagramDiffModel(myIconHost, fqn);
    }
  }
}
