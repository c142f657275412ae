/*
 * Builds a type dependency diagram for selected project model items and hands it to the diagram
 * host. BuildTypeDependenciesDiagram waits for the PSI caches and collects type elements from the
 * selection under a read lock. It then runs a cancelable free-threaded task that builds the graph
 * under a new read lock and a universal compilation context. The task converts the graph with
 * ToRdDiagramModel, titled by GetTitle from the same elements, and shows it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.Progress;
using JetBrains.Application.Threading;
using JetBrains.Application.UI.Progress;
using JetBrains.ProjectModel;
using JetBrains.Rider.Backend.Features.Diagrams.ArchitectureDiagram;
using JetBrains.Rider.Backend.Resources;
using JetBrains.MelbeTra.Feature.Services.Diagrams;
using JetBrains.MelbeTra.Feature.Services.Diagrams.TypeDiagrams;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.CSharp.Impl.Cache2;
using JetBrains.MelbeTra.Psi.Files;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Util;
using JetBrains.Metadata.Reader.API;

namespace JetBrains.Rider.Backend.Features.Diagrams.TypeDiagram
{
  [SolutionComponent]
  public class TypeDependenciesDiagramProvider
  {
    private readonly TypeDependenciesDiagramManager myTypeDependenciesDiagramManager;
    private readonly ISolution mySolution;
    private readonly UITaskExecutor myUITaskExecutor;
    private readonly DiagramHost myDiagramHost;

    public TypeDependenciesDiagramProvider(TypeDependenciesDiagramManager typeDependenciesDiagramManager,
      ISolution solution,
      UITaskExecutor uiTaskExecutor,
      DiagramHost diagramHost)
    {
      myTypeDependenciesDiagramManager = typeDependenciesDiagramManager;
      mySolution = solution;
      myUITaskExecutor = uiTaskExecutor;
      myDiagramHost = diagramHost;
    }

    public void BuildTypeDependenciesDiagram(ICollection<IProjectModelElement> projectModelElements)
    {
      // The type elements are collected under the read lock once the caches are ready, so the same
      // set feeds both the graph and the title.
      ICollection<ITypeElement> typeElements;

      using (mySolution.Locks.UsingReadLock())
      {
        // If waiting for the caches returns false, nothing is built or shown.
        if (!mySolution.GetPsiServices().Caches.WaitForCaches(Strings.WaitingForCachesToBeBuilt_Text)) return;
        typeElements = GetTypeElementsFromSelection(projectModelElements);
      }

      using (CommitCookie.AssertCommitted(mySolution).WaitForCaches(Strings.Search_Text))
      {
        myUITaskExecutor
          .FreeThreaded
          .ExecuteTask(Strings.Search_Text, TaskCancelable.Yes, pro => ReadLockCookie.Execute(() =>
          {
            pro.TaskName = Strings.BuildTypeDependenciesMap_Text;

            // The graph is built under a universal module reference context rather than one tied
            // to a single module.
            using (CompilationContextCookie.GetOrCreate(UniversalModuleReferenceContext.Instance))
            {
              var graph = myTypeDependenciesDiagramManager.BuildTypesDiagramGraph(typeElements, pro);
              myDiagramHost.ShowTypeDiagram(graph.ToRdDiagramModel(GetTitle(typeElements)));
            }
          }));
      }
    }

    /// <summary>
    /// A null selection yields an empty list; otherwise one collector visits every item and its
    /// accumulated type elements are copied once after all items are visited.
    /// </summary>
    private static ICollection<ITypeElement> GetTypeElementsFromSelection([CanBeNull] IEnumerable<IProjectModelElement> projectItems)
    {
      var typeElements = new LocalList<ITypeElement>();
      var visitor = new TypeElementsCollector(null);
      if (projectItems != null)
      {
        foreach (var item in projectItems)
        {
          item.Accept(visitor);
        }

        typeElements.AddRange(visitor.TypeElements);
      }

      return typeElements.ResultingList();
    }

    /// <summary>
    /// For example, an empty set gives "Type Dependencies Diagram", {Foo} gives "Type Dependencies
    /// Diagram for Foo", and {Foo, Bar} gives "Type Dependencies Diagram for Foo and other
    /// elements", where Foo is whichever element enumerates first.
    /// </summary>
    private static string GetTitle(ICollection<ITypeElement> typeElements)
    {
      if (typeElements.IsEmpty()) return "Type Dependencies Diagram";

      var suffix = typeElements.Count == 1 ? typeElements.FirstOrDefault()?.ShortName : typeElements.FirstOrDefault()?.ShortName + " and other elements";

      return "Type Dependencies Diagram for " + suffix;
    }
  }
}
