/*
 * Builds type dependency diagrams for a solution and answers the later requests a diagram view
 * makes about them. A diagram starts from a search descriptor or from project-model items, which
 * are first reduced to type elements. The graph is built on a free-threaded task under a read
 * lock, grouped by project structure and then by namespaces, and stored under its title. It is
 * then converted to an Rd model and handed to a callback. Later calls pass that title as `fqn` to
 * edit the stored graph through the handlers or to read node and edge details from it. Navigation
 * and find methods instead look a type up by CLR name inside a PSI module.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.Progress;
using JetBrains.Application.Threading;
using JetBrains.Application.UI.Diagramming;
using JetBrains.Application.UI.PopupLayout;
using JetBrains.Application.UI.Progress;
using JetBrains.IDE;
using JetBrains.IDE.UI.Extensions;
using JetBrains.Lifetimes;
using JetBrains.Metadata.Reader.API;
using JetBrains.Platform.RdFramework;
using JetBrains.ProjectModel;
using JetBrains.RdBackend.Common.Features.ProjectModel.View;
using JetBrains.RdBackend.Common.Features.Services;
using JetBrains.MelbeTra.Feature.Services.Diagrams;
using JetBrains.MelbeTra.Feature.Services.Diagrams.Architecture;
using JetBrains.MelbeTra.Feature.Services.Diagrams.Architecture.Grouping;
using JetBrains.MelbeTra.Feature.Services.Diagrams.TypeDiagrams;
using JetBrains.MelbeTra.Feature.Services.Diagrams.TypeDiagrams.Graph;
using JetBrains.MelbeTra.Feature.Services.Diagrams.TypeElementsDependencies;
using JetBrains.MelbeTra.Feature.Services.Navigation;
using JetBrains.MelbeTra.Feature.Services.Navigation.ContextNavigation;
using JetBrains.MelbeTra.Feature.Services.Navigation.Descriptors;
using JetBrains.MelbeTra.Feature.Services.Navigation.Requests;
using JetBrains.MelbeTra.Feature.Services.Occurrences;
using JetBrains.MelbeTra.Feature.Services.Occurrences.OccurrenceInformation;
using JetBrains.MelbeTra.Features.Navigation.Features.FindReferencedCode;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Caches;
using JetBrains.MelbeTra.Psi.Files;
using JetBrains.MelbeTra.Psi.Modules;
using JetBrains.MelbeTra.Psi.Search;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Rider.Backend.Features.Diagrams.TypeDiagram.Handlers;
using JetBrains.Rider.Backend.Features.Diagrams.V2;
using JetBrains.Rider.Backend.Platform.Icons;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model;
using JetBrains.Rider.Model.Popups;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Diagrams.TypeDiagram
{
  /// <summary>
  /// Registered as a solution component; every collaborator arrives through the constructor and is
  /// kept for the component's whole life.
  /// </summary>
  [SolutionComponent]
  public class RiderTypeDependencyDiagramProvider
  {
    /// <summary>
    /// Used to create the popup window context when a diagram is requested from project-model
    /// items.
    /// </summary>
    private readonly Lifetime myLifetime;
    private readonly ISolution mySolution;
    private readonly IShellLocks myShellLocks;
    private readonly TypeDependenciesDiagramManager myTypeDependenciesDiagramManager;
    private readonly RiderAddElementHandler myAddElementHandler;
    private readonly RiderAddAllReferencedTypesHandler myAddAllReferencedTypesHandler;
    private readonly RiderRemoveElementsHandler myRemoveElementsHandler;
    private readonly ProjectModelViewHost myProjectModelViewHost;
    private readonly UITaskExecutor myUiTaskExecutor;
    private readonly GraphGroupingManager myGraphGroupingManager;
    private readonly IconHost myIconHost;
    private readonly PopupDataProvider myPopupDataProvider;
    private readonly INavigationExecutionHost myNavigationExecutionHost;
    /// <summary>
    /// Built graphs keyed by the title from GetTitle, which also travels to the frontend as the
    /// diagram's `fqn`. Only BuildGraphBasedOnTypeElements writes it, and a new diagram with the
    /// same title replaces the stored graph. Every per-diagram call indexes it directly, so an
    /// unknown title throws KeyNotFoundException.
    /// </summary>
    private readonly Dictionary<string, TypesDependenciesGraph> myFqn2Graph = new Dictionary<string, TypesDependenciesGraph>();

    public RiderTypeDependencyDiagramProvider(Lifetime lifetime, ISolution solution, IShellLocks shellLocks,
      TypeDependenciesDiagramManager typeDependenciesDiagramManager, RiderAddElementHandler addElementHandler,
      RiderAddAllReferencedTypesHandler addAllReferencedTypesHandler, RiderRemoveElementsHandler removeElementsHandler,
      ProjectModelViewHost projectModelViewHost, UITaskExecutor uiTaskExecutor, GraphGroupingManager graphGroupingManager,
      IconHost iconHost, PopupDataProvider popupDataProvider, INavigationExecutionHost navigationExecutionHost)
    {
      myLifetime = lifetime;
      mySolution = solution;
      myShellLocks = shellLocks;
      myTypeDependenciesDiagramManager = typeDependenciesDiagramManager;
      myAddElementHandler = addElementHandler;
      myAddAllReferencedTypesHandler = addAllReferencedTypesHandler;
      myRemoveElementsHandler = removeElementsHandler;
      myProjectModelViewHost = projectModelViewHost;
      myUiTaskExecutor = uiTaskExecutor;
      myGraphGroupingManager = graphGroupingManager;
      myIconHost = iconHost;
      myPopupDataProvider = popupDataProvider;
      myNavigationExecutionHost = navigationExecutionHost;
    }

    /// <summary>
    /// Entry point for a search descriptor. It returns silently when the descriptor is null or
    /// yields no type elements. The finished model is shown through the solution's DiagramHost,
    /// which is resolved when the callback runs.
    /// </summary>
    public void BuildTypeDependencyDiagram(ICanShowOnDiagramDescriptor searchDescriptor, RdDiagramCreationSource source)
    {
      myShellLocks.AssertMainThread();
      if (searchDescriptor == null)
        return;
      // The descriptor is asked for its type elements inside this read lock, and the whole build
      // is started while the lock is still held.
      using (ReadLockCookie.Create())
      {
        var typeElements = searchDescriptor.GetTypeElementsForDiagram().ToList();
        if (typeElements.IsEmpty()) return;
        BuildTypeDependencyDiagram(typeElements,
          (graph) => { mySolution.GetComponent<DiagramHost>().ShowTypeDependencyDiagram(graph); }, source);
      }
    }

    /// <summary>
    /// Entry point for a selection of project-model items. It returns without building when cache
    /// waiting reports false, or when the popup context is not a RiderPopupWindowContextStub.
    /// </summary>
    public void BuildTypeDependencyDiagram([NotNull] IEnumerable<IProjectModelElement> projectModelElements,
      [NotNull] Action<RdTypeDependencyDiagramModel> onGraphReady, PopupWindowContextSource source)
    {
      myShellLocks.AssertMainThread();

      // The read lock covers only the cache wait and is released before the popup context is
      // created.
      using (mySolution.Locks.UsingReadLock())
      {
        if (!mySolution.GetPsiServices().Caches.WaitForCaches(Strings.WaitingForCachesToBeBuilt_Text)) return;
      }

      var requestedContext = source.Create(myLifetime) as RiderPopupWindowContextStub;
      if (requestedContext == null) return;
      // A context that maps to a frontend component window marks the diagram as opened from the
      // diagrams window; any other context counts as a RulNode creation.
      var creationSource = requestedContext.MapToRdModel() is RdFrontendComponentWindowContext
        ? RdDiagramCreationSource.DiagramsWindow
        : RdDiagramCreationSource.RulNode;
      // This list is not checked for emptiness, so a selection with no types still builds a graph
      // under the plain title "Type Dependencies Diagram".
      var typeElements = GetTypeElementsFromSelection(projectModelElements);
      BuildTypeDependencyDiagram(typeElements, onGraphReady, creationSource);
    }

    /// <summary>
    /// Shared build path. The title is computed first because it is both the graph key and the
    /// model's title. onGraphReady receives whatever typeDependencyModel holds once ExecuteTask
    /// returns, which stays null if the task body never assigned it.
    /// </summary>
    public void BuildTypeDependencyDiagram(ICollection<ITypeElement> typeElements,
      Action<RdTypeDependencyDiagramModel> onGraphReady, RdDiagramCreationSource source)
    {
      RdTypeDependencyDiagramModel typeDependencyModel = null;
      var fqn = GetTitle(typeElements);

      // Documents must already be committed; the cookie also waits for caches before the search
      // task starts.
      using (CommitCookie.AssertCommitted(mySolution).WaitForCaches(Strings.Search_Text))
      {
        myUiTaskExecutor.FreeThreaded.ExecuteTask(Strings.Search_Text, TaskCancelable.Yes, pro =>
        {
          var graph = ReadLockCookie.Execute(() =>
          {
            pro.TaskName = Strings.BuildTypeDependenciesMap_Text;
            // The universal module reference context lets type elements from different modules
            // resolve in one graph.
            using (CompilationContextCookie.GetOrCreate(UniversalModuleReferenceContext.Instance))
            {
              return BuildGraphBasedOnTypeElements(fqn, pro, typeElements);
            }
          });
          // The conversion to the Rd model happens after the read lock is released, using the
          // graph just stored under `fqn`.
          typeDependencyModel = graph.ToRdTypeDependencyDiagramModel(myIconHost, source, fqn);
        });
        onGraphReady(typeDependencyModel);
      }
    }

    [NotNull]
    public RdTypeDependencyDiagramDiffModel AddTypes([NotNull] string fqn, [NotNull] List<int> projectModelElementIds)
    {
      myShellLocks.AssertMainThread();
      // The ids are those of the IDE's project view: the types of the items it names join the stored graph.
      var projectModelElements = projectModelElementIds.Select(myProjectModelViewHost.GetItemById).WhereNotNull();
      // The handler merges the collected types into the stored graph and returns only the
      // difference the view must apply.
      return myAddElementHandler.AddTypeElementsToGraph(fqn, GetTypeElementsFromSelection(projectModelElements), myFqn2Graph[fqn]);
    }

    [NotNull]
    public RdTypeDependencyDiagramDiffModel AddAllReferencedTypes([NotNull] string fqn,
      [NotNull] IEnumerable<RdDiagramClrNode> nodes)
    {
      myShellLocks.AssertMainThread();
      // Each edit method asserts the main thread, applies its handler to the stored graph, and
      // returns a diff model rather than a whole diagram.
      return myAddAllReferencedTypesHandler.AddAllReferencedTypesToGraph(fqn, nodes, myFqn2Graph[fqn]);
    }

    [NotNull]
    public RdTypeDependencyDiagramDiffModel RemoveNodes([NotNull] string fqn,
      [NotNull] List<RdDiagramClrNode> nodes)
    {
      myShellLocks.AssertMainThread();
      // The nodes are removed from the graph stored under `fqn`; the handler produces the diff.
      return myRemoveElementsHandler.RemoveNodesFromGraph(fqn, nodes, myFqn2Graph[fqn]);
    }

    [NotNull]
    public RdTypeDependencyDiagramDiffModel RemoveEdges([NotNull] string fqn,
      [NotNull] List<RdDiagramDependencyEdge> edges)
    {
      myShellLocks.AssertMainThread();
      // Removes the given dependency edges from the stored graph.
      return myRemoveElementsHandler.RemoveEdgesFromGraph(fqn, edges, myFqn2Graph[fqn]);
    }

    [NotNull]
    public RdTypeDependencyDiagramDiffModel RemoveGroupNodes([NotNull] string fqn,
      [NotNull] List<string> groupNodes)
    {
      myShellLocks.AssertMainThread();
      // Group nodes are named by string here, unlike ordinary nodes, which arrive as Rd node
      // models.
      return myRemoveElementsHandler.RemoveGroupNodesFromGraph(fqn, groupNodes, myFqn2Graph[fqn]);
    }

    [NotNull]
    public RdTypeInfo GetNodeData([NotNull] string fqn, [NotNull] string clrFullName)
    {
      // The read lock and an explicit universal context are needed to resolve the type element and
      // build its popup text.
      using (ReadLockCookie.Create())
      using (CompilationContextCookie.GetExplicitUniversalContextIfNotSet())
      {
        // The CLR name must belong to a node of the stored graph; GetTypeElement throws otherwise.
        var typeElement = GetTypeElement(fqn, clrFullName);
        // The graph's Store is passed so the type info can reflect what the diagram holds.
        return typeElement.ToRdTypeInfo(myPopupDataProvider, myIconHost, fqn, myFqn2Graph[fqn].Store);
      }
    }

    [NotNull]
    public RdTypeUsagesInfo GetNodeUsagesData([NotNull] string fqn, [NotNull] string clrFullName)
    {
      using (ReadLockCookie.Create())
      using (CompilationContextCookie.GetExplicitUniversalContextIfNotSet())
      {
        var typeElement = GetTypeElement(fqn, clrFullName);
        // Unlike GetNodeData, only the type element comes from the stored graph; the usage data is
        // computed from the element itself.
        return typeElement.ToRdTypeUsagesInfo(myPopupDataProvider, myIconHost);
      }
    }

    [NotNull]
    public RdDependencyInfo GetEdgeData([NotNull] string fqn,
      [NotNull] string sourceClrFullName, [NotNull] string targetClrFullName, RdDependencyKind kind)
    {
      using (ReadLockCookie.Create())
      using (CompilationContextCookie.GetExplicitUniversalContextIfNotSet())
      {
        var sourceTypeElement = GetTypeElement(fqn, sourceClrFullName);
        var targetTypeElement = GetTypeElement(fqn, targetClrFullName);
        // Picks the first relation edge whose source and target CLR names and dependency kind all
        // match. Such an edge must exist in the stored graph, because `.Dependency` is read
        // straight from the FirstOrDefault result.
        var dependency = myFqn2Graph[fqn].Edges
          .OfType<ITypesRelationEdge>()
          .FirstOrDefault(edge =>
            edge.Source.TypeElement.GetClrName().FullName == sourceClrFullName &&
            edge.Target.TypeElement.GetClrName().FullName == targetClrFullName &&
            edge.Dependency.ToRdDependencyKind() == kind).Dependency;
        // Each kind has its own Rd payload. Inheritance needs only the two types, and any kind not
        // listed throws InvalidOperationException.
        switch (kind)
        {
          case RdDependencyKind.Aggregation:
            return RdAggregationEdgeData(fqn, kind, dependency, sourceTypeElement, targetTypeElement);
          case RdDependencyKind.Usage:
            return RdUsageEdgeData(fqn, kind, dependency, sourceTypeElement, targetTypeElement);
          case RdDependencyKind.Inheritance:
            return RdInheritanceEdgeData(fqn, kind, sourceTypeElement, targetTypeElement);
          case RdDependencyKind.ReturnType:
            return RdReturnTypeEdgeData(fqn, kind, dependency, sourceTypeElement, targetTypeElement);
          case RdDependencyKind.Injection:
            return RdConstructorInjectionEdgeData(fqn, kind, dependency, sourceTypeElement, targetTypeElement);
          default:
            throw new InvalidOperationException($"Unknown dependency kind: {kind}");
        }
      }
    }

    /// <summary>
    /// The type is found by CLR name in the symbol scope of the module with the given id, then
    /// opened in a new tab under that module's context.
    /// </summary>
    public void GoToDeclaration([NotNull] string clrFullName, [NotNull] string moduleId)
    {
      myShellLocks.AssertMainThread();
      var module = mySolution.PsiModules().GetById(moduleId);
      var typeElement = mySolution.GetPsiServices().Symbols.GetSymbolScope(module, false, false)
        .GetTypeElementByCLRName(clrFullName);
      using (CompilationContextCookie.GetOrCreate(module.GetContextFromModule()))
      using (ReadLockCookie.Create())
      {
        typeElement.Navigate(true, null, null, TabOptions.NewTab);
      }
    }

    /// <summary>
    /// Navigates to a member of the type. Members are matched by short name only, so among
    /// overloads the first one GetMembers yields is opened, and a name with no match makes First
    /// throw.
    /// </summary>
    public void GoToDeclaration([NotNull] string clrFullName, [NotNull] string moduleId,
      [NotNull] string typeMemberName)
    {
      myShellLocks.AssertMainThread();
      var module = mySolution.PsiModules().GetById(moduleId);
      var typeMember = mySolution.GetPsiServices().Symbols.GetSymbolScope(module, false, false)
        .GetTypeElementByCLRName(clrFullName)
        .GetMembers().First(member => member.ShortName == typeMemberName);

      using (CompilationContextCookie.GetOrCreate(module.GetContextFromModule()))
      using (ReadLockCookie.Create())
      {
        typeMember.Navigate(true, null, null, TabOptions.NewTab);
      }
    }

    /// <summary>
    /// Collects the code the type references and shows it in the find-results view.
    /// </summary>
    public void FindAllReferences([NotNull] string typeFullName, [NotNull] string psiModuleName)
    {
      myShellLocks.AssertMainThread();
      var module = mySolution.PsiModules().GetById(psiModuleName);
      var typeElement = mySolution.GetPsiServices().Symbols.GetSymbolScope(module, false, false)
        .GetTypeElementByCLRName(typeFullName);

      // The resolve context comes from the type's single source file, or from its module otherwise.
      using (CompilationContextCookie.GetOrCreate(typeElement.GetSourceFiles().SingleItem?.ResolveContext ?? module.GetContextFromModule()))
      using (ReadLockCookie.Create())
      {
        // The request comes back with its occurrences because the descriptor is built from both.
        var (occurrences, request) = GetReferenceOccurrences(typeElement);
        var searchUsagesDescriptor = new FindReferencedCodeDescriptor(request, occurrences);
        myNavigationExecutionHost.ShowFindResults(() => searchUsagesDescriptor);
      }
    }

    /// <summary>
    /// Collects the references to the type across its search domain and shows them in the
    /// find-results view.
    /// </summary>
    public void FindAllUsages([NotNull] string typeFullName, [NotNull] string psiModuleName)
    {
      myShellLocks.AssertMainThread();
      var module = mySolution.PsiModules().GetById(psiModuleName);
      var typeElement = mySolution.GetPsiServices().Symbols.GetSymbolScope(module, false, false)
        .GetTypeElementByCLRName(typeFullName);

      // The resolve context is chosen the same way as in FindAllReferences: the single source
      // file's context, otherwise the module's.
      using (CompilationContextCookie.GetOrCreate(typeElement.GetSourceFiles().SingleItem?.ResolveContext ?? module.GetContextFromModule()))
      using (ReadLockCookie.Create())
      {
        var (occurrences, request) = GetUsageOccurrences(typeElement);
        var searchUsagesDescriptor = new SearchUsagesDescriptor(request, occurrences);
        myNavigationExecutionHost.ShowFindResults(() => searchUsagesDescriptor);
      }
    }

    /// <summary>
    /// Runs on the task thread under a read lock. It builds the graph, applies project-structure
    /// grouping and then namespace grouping, and stores the result under `fqn`, replacing any
    /// earlier graph with that title.
    /// </summary>
    private TypesDependenciesGraph BuildGraphBasedOnTypeElements([NotNull] string fqn, [NotNull] IProgressIndicator pro,
      [NotNull] ICollection<ITypeElement> typeElements)
    {
      var typesDependenciesGraph = myTypeDependenciesDiagramManager.BuildTypesDiagramGraph(typeElements, pro);
      myGraphGroupingManager.GroupGraph(typesDependenciesGraph, ArchitectureGroupings.ProjectStructure);
      myGraphGroupingManager.GroupGraph(typesDependenciesGraph, ArchitectureGroupings.Namespaces);
      myFqn2Graph[fqn] = typesDependenciesGraph;
      return typesDependenciesGraph;
    }

    [NotNull]
    private RdAggregationDependencyInfo RdAggregationEdgeData([NotNull] string fqn, RdDependencyKind kind,
      [NotNull] TypeElementsDependency dependency, [NotNull] ITypeElement sourceTypeElement,
      [NotNull] ITypeElement targetTypeElement)
    {
      // The tooltip text describes the declared element the dependency records as its source.
      return new RdAggregationDependencyInfo(
        PopupDataProvider.GetDeclaredElementRichText(dependency.SourceDeclaredElement).ToModelRichText(), fqn,
        sourceTypeElement.ToRdTypeInfoGeneral(myIconHost),
        targetTypeElement.ToRdTypeInfoGeneral(myIconHost), kind);
    }

    [NotNull]
    private RdUsageDependencyInfo RdUsageEdgeData([NotNull] string fqn, RdDependencyKind kind,
      [NotNull] TypeElementsDependency dependency, [NotNull] ITypeElement sourceTypeElement,
      [NotNull] ITypeElement targetTypeElement)
    {
      // Lists the members of the source type that use the target, each with its usage count,
      // largest first.
      var usagesDependency = dependency as UsagesDependency;
      // Occurrences are grouped by their containing type member. The comparator compares the
      // second group's count to the first's, so the order is descending. For example, a member
      // with 5 usages against one with 2 gives 2.CompareTo(5) = -1, putting the 5-usage member
      // first.
      var usages = usagesDependency is UsagesDependency
        ? usagesDependency.Usages.GroupBy(occurrence => occurrence.GetTypeMember()).Sort((grouping1, grouping2) =>
          {
            var count = grouping1.Count();
            return grouping2.Count().CompareTo(count);
          })
          .Select(usage =>
          {
            // Groups whose key does not resolve to a valid type member are mapped to null and
            // dropped by WhereNotNull.
            if (!(usage.Key?.GetValidDeclaredElement() is ITypeMember typeMember)) return null;
            return typeMember.ToRdTypeMemberInfo(myIconHost, usage.Count());
          })
          .WhereNotNull().ToList()
        : null;
      // A dependency that is not a UsagesDependency yields an empty member list rather than null.
      if (usages == null) usages = new List<RdTypeMemberInfo>();

      return new RdUsageDependencyInfo(usages, fqn, sourceTypeElement.ToRdTypeInfoGeneral(myIconHost),
        targetTypeElement.ToRdTypeInfoGeneral(myIconHost), kind);
    }

    /// <summary>
    /// Inheritance edges carry no dependency details, only the two types and the kind.
    /// </summary>
    [NotNull]
    private RdInheritanceDependencyInfo RdInheritanceEdgeData([NotNull] string fqn, RdDependencyKind kind,
      [NotNull] ITypeElement sourceTypeElement, [NotNull] ITypeElement targetTypeElement) =>
      new RdInheritanceDependencyInfo(fqn, sourceTypeElement.ToRdTypeInfoGeneral(myIconHost),
        targetTypeElement.ToRdTypeInfoGeneral(myIconHost), kind);

    [NotNull]
    private RdReturnTypeDependencyInfo RdReturnTypeEdgeData([NotNull] string fqn, RdDependencyKind kind,
      [NotNull] TypeElementsDependency dependency, [NotNull] ITypeElement sourceTypeElement,
      [NotNull] ITypeElement targetTypeElement)
    {
      // The dependency must be a ReturnTypeDependency with at least one type member. The cast
      // would throw otherwise, and only the member at index 0 is described.
      return new RdReturnTypeDependencyInfo(
        PopupDataProvider.GetDeclaredElementRichText(((ReturnTypeDependency) dependency).TypeMembers[0])
          .ToModelRichText(), fqn,
        sourceTypeElement.ToRdTypeInfoGeneral(myIconHost), targetTypeElement.ToRdTypeInfoGeneral(myIconHost), kind);
    }

    [NotNull]
    private RdConstructorInjectionDependencyInfo RdConstructorInjectionEdgeData([NotNull] string fqn,
      RdDependencyKind kind, [NotNull] TypeElementsDependency dependency,
      [NotNull] ITypeElement sourceTypeElement, [NotNull] ITypeElement targetTypeElement) =>
      new RdConstructorInjectionDependencyInfo(
        PopupDataProvider.GetDeclaredElementRichText(dependency.SourceDeclaredElement).ToModelRichText(), fqn,
        sourceTypeElement.ToRdTypeInfoGeneral(myIconHost),
        targetTypeElement.ToRdTypeInfoGeneral(myIconHost), kind);

    /// <summary>
    /// Runs a referenced-code search for the element immediately and returns the results with the
    /// request.
    /// </summary>
    [NotNull]
    private (ICollection<IOccurrence>, SearchSymbolReferencedCodeRequest) GetReferenceOccurrences(
      [NotNull] IDeclaredElement declaredElement)
    {
      var request = new SearchSymbolReferencedCodeRequest(declaredElement);
      return (request.Search(), request);
    }

    [NotNull]
    private (ICollection<IOccurrence>, SearchDeclaredElementUsagesRequest) GetUsageOccurrences(
      [NotNull] IDeclaredElement element)
    {
      // Only references are searched, over the element's cached search domain, with a null
      // progress indicator so nothing is reported or cancelled.
      const SearchPattern searchPattern = SearchPattern.REFERENCES;
      var request =
        new SearchDeclaredElementUsagesRequest(element, searchPattern, element.GetSearchDomain(useCache: true));
      return (request.Search(NullProgressIndicator.Create()), request);
    }

    [NotNull]
    private ITypeElement GetTypeElement([NotNull] string fqn, [NotNull] string clrFullName)
    {
      // Nodes without a type element are skipped. If no node has the CLR name, First throws
      // InvalidOperationException.
      return myFqn2Graph[fqn].Nodes.OfType<ITypeElementNode>()
        .First(node => node.TypeElement != null && node.TypeElement.GetClrName().FullName == clrFullName).TypeElement;
    }

    [CanBeNull]
    private static ICollection<ITypeElement> GetTypeElementsFromSelection(
      [CanBeNull] IEnumerable<IProjectModelElement> projectItems)
    {
      // A TypeElementsCollector visitor is accepted by each project item and gathers the type
      // elements found under it. A null input gives an empty list.
      var list = new LocalList<ITypeElement>();
      var elementsCollector = new TypeElementsCollector();

      if (projectItems == null)
        return list.ResultingList();

      foreach (var projectModelElement in projectItems)
      {
        projectModelElement.Accept(elementsCollector);
      }

      list.AddRange(elementsCollector.TypeElements);
      return list.ResultingList();
    }

    private static string GetTitle([NotNull] ICollection<ITypeElement> typeElements)
    {
      // Worked examples: no types gives "Type Dependencies Diagram"; [Foo] gives "Type
      // Dependencies Diagram for Foo"; [Foo, Bar] gives "Type Dependencies Diagram for Foo and
      // other elements". Because the title is also the key of myFqn2Graph, two diagrams that start
      // from the same first type share one stored graph.
      if (typeElements.IsEmpty()) return "Type Dependencies Diagram";
      string name;
      if (typeElements.Count == 1)
        name = typeElements.FirstOrDefault()?.ShortName;
      else
      {
        name = typeElements.FirstOrDefault()?.ShortName + " and other elements";
      }

      return $"Type Dependencies Diagram for {name}";
    }
  }
}
