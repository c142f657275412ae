/*
 * Builds type-dependency diagrams for a selection of project items and answers the diagram's
 * follow-up requests: node details, edge details, navigation and find-results searches.
 * BuildTypeDependenciesDiagram collects type elements from the selection and builds and groups a
 * graph on a background task. It caches the graph and a CLR-name-to-element map under the diagram
 * title, then passes a protocol model to a callback. The node and edge queries take that title
 * back as fqn, so they work only after a build that produced the same title. Navigation and search
 * methods resolve the type again from a module id and a CLR name instead of reading the cache. In
 * EAP mode the graph is trimmed to the nodes connected to one highest-weight node.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.Progress;
using JetBrains.Application.Threading;
using JetBrains.Application.UI.Controls.GotoByName;
using JetBrains.Application.UI.Diagramming.API;
using JetBrains.Application.UI.Progress;
using JetBrains.DocumentModel;
using JetBrains.IDE;
using JetBrains.IDE.UI.Extensions;
using JetBrains.Metadata.Reader.API;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.Diagrams;
using JetBrains.MelbeTra.Feature.Services.Diagrams.TypeDiagrams;
using JetBrains.MelbeTra.Feature.Services.Diagrams.TypeDiagrams.Graph;
using JetBrains.MelbeTra.Feature.Services.Diagrams.Architecture;
using JetBrains.MelbeTra.Feature.Services.Diagrams.Architecture.Grouping;
using JetBrains.MelbeTra.Feature.Services.Diagrams.TypeElementsDependencies;
using JetBrains.MelbeTra.Feature.Services.Navigation;
using JetBrains.MelbeTra.Feature.Services.Navigation.ContextNavigation;
using JetBrains.MelbeTra.Feature.Services.Navigation.Descriptors;
using JetBrains.MelbeTra.Feature.Services.Navigation.Requests;
using JetBrains.MelbeTra.Feature.Services.Occurrences;
using JetBrains.MelbeTra.Feature.Services.Occurrences.OccurrenceInformation;
using JetBrains.MelbeTra.Feature.Services.Tree;
using JetBrains.MelbeTra.Features.Navigation.Features.FindReferencedCode;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Files;
using JetBrains.MelbeTra.Psi.Modules;
using JetBrains.MelbeTra.Psi.Search;
using JetBrains.MelbeTra.Psi.Services;
using JetBrains.MelbeTra.Psi.Symbols;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Rider.Backend.Platform.Icons;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model;
using JetBrains.TextControl;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Diagrams.TypeDiagram
{
	[SolutionComponent]
	public class TypeDependencyDiagramProvider
	{
		private readonly TypeDependenciesDiagramManager myTypeDependenciesDiagramManager;
		private readonly ISolution mySolution;
		private readonly IShellLocks myShellLocks;
		private readonly UITaskExecutor myUITaskExecutor;
		private readonly GraphGroupingManager myGraphGroupingManager;
		private readonly IconHost myIconHost;
		private readonly PopupDataProvider myPopupDataProvider;
		private readonly INavigationExecutionHost myNavigationExecutionHost;
		/// <summary>
		/// Diagram graphs keyed by the title from GetTitle; a later build with the same title
		/// replaces the entry, and the code shown never removes entries.
		/// </summary>
		private readonly Dictionary<string, TypesDependenciesGraph> myFqn2Graph;
		/// <summary>
		/// Per diagram title, maps each collected type's CLR full name to its element, so later
		/// queries can turn protocol strings back into PSI elements.
		/// </summary>
		private readonly Dictionary<string, Dictionary<string, ITypeElement>> myFqn2TypeElements;

		public TypeDependencyDiagramProvider(
			TypeDependenciesDiagramManager typeDependenciesDiagramManager, ISolution solution, IShellLocks shellLocks,
			UITaskExecutor uiTaskExecutor, GraphGroupingManager graphGroupingManager, IconHost iconHost, PopupDataProvider popupDataProvider,
			INavigationExecutionHost navigationExecutionHost)
		{
			myTypeDependenciesDiagramManager = typeDependenciesDiagramManager;
			mySolution = solution;
			myShellLocks = shellLocks;
			myUITaskExecutor = uiTaskExecutor;
			myGraphGroupingManager = graphGroupingManager;
			myIconHost = iconHost;
			myPopupDataProvider = popupDataProvider;
			myNavigationExecutionHost = navigationExecutionHost;

			myFqn2Graph = new Dictionary<string, TypesDependenciesGraph>();
			myFqn2TypeElements = new Dictionary<string, Dictionary<string, ITypeElement>>();
		}

		public void BuildTypeDependenciesDiagram([NotNull] IEnumerable<IProjectModelElement> projectModelElements, 
			[NotNull] Action<RdTypeDependencyDiagramModel> onGraphReady, bool isEap = false)
		{
			// Waits for caches under a read lock first; if the wait returns false, the method
			// returns without calling onGraphReady.
			myShellLocks.AssertMainThread();
			using (mySolution.Locks.UsingReadLock())
			{
				if (!mySolution.GetPsiServices().Caches.WaitForCaches(Strings.WaitingForCachesToBeBuilt_Text))
					return;
			}

			using (CommitCookie.AssertCommitted(mySolution).WaitForCaches(Strings.Search_Text))
			{
				RdTypeDependencyDiagramModel typeDependencyModel = null;
				// The graph is built free-threaded with a cancelable progress task; the result is
				// passed out through the captured local because onGraphReady runs after
				// ExecuteTask returns.
				myUITaskExecutor.FreeThreaded.ExecuteTask(Strings.Search_Text, TaskCancelable.Yes, pro =>
				{
					var typeElements = GetTypeElementsFromSelection(projectModelElements, isEap);
					// The title also serves as the cache key for every later GetNodeData or
					// GetEdgeData call on this diagram.
					var fqn = GetTitle(typeElements);
					var typeDependencyGraph = ReadLockCookie.Execute(() =>
					{
						pro.TaskName = Strings.BuildTypeDependenciesMap_Text;
						// The universal module context lets types from different modules be
						// resolved while the dependency graph is built.
						using (CompilationContextCookie.GetOrCreate(UniversalModuleReferenceContext.Instance))
						{
							return BuildGraphBasedOnTypeElements(fqn, pro, typeElements, isEap);
						}		
					});
					typeDependencyModel = typeDependencyGraph.ToRdTypeDependencyDiagramModel(myIconHost, fqn);
				});
				// Receives whatever the task assigned, so the model stays null if the task never
				// reached the conversion.
				onGraphReady(typeDependencyModel);
			}
		}

		[NotNull]
		public RdTypeInfo GetNodeData([NotNull] string fqn, [NotNull] string clrFullName)
		{
			myShellLocks.AssertMainThread();
			using (ReadLockCookie.Create())
			{
				using (CompilationContextCookie.GetExplicitUniversalContextIfNotSet())
					return myFqn2TypeElements[fqn][clrFullName].ToRdTypeInfo(myPopupDataProvider, myIconHost, fqn, myFqn2Graph[fqn].Store);
			}
		}

		[NotNull]
		public RdTypeUsagesInfo GetNodeUsagesData([NotNull] string fqn, [NotNull] string clrFullName)
		{
			// Uses the same cache lookup as GetNodeData but makes no main-thread assertion.
			using (ReadLockCookie.Create())
			{
				using (CompilationContextCookie.GetExplicitUniversalContextIfNotSet())
					return myFqn2TypeElements[fqn][clrFullName].ToRdTypeUsagesInfo(myPopupDataProvider, myIconHost);
			}
		}

		[NotNull]
		public RdDependencyInfo GetEdgeData([NotNull] string fqn, [NotNull] string sourceClrFullName, [NotNull] string targetClrFullName,
			RdDependencyKind kind)
		{
			myShellLocks.AssertMainThread();
			using (ReadLockCookie.Create())
			{
				using (CompilationContextCookie.GetExplicitUniversalContextIfNotSet())
				{
					var sourceTypeElement = myFqn2TypeElements[fqn][sourceClrFullName];
					var targetTypeElement = myFqn2TypeElements[fqn][targetClrFullName];
					// Picks the first edge whose source name, target name and protocol kind all
					// match, since two types can be linked by several kinds of dependency.
					var edge = myFqn2Graph[fqn].Edges.OfType<ITypesRelationEdge>()
						.FirstOrDefault(edge => edge.Source.TypeElement.GetClrName().FullName == sourceClrFullName &&
						                        edge.Target.TypeElement.GetClrName().FullName == targetClrFullName && edge.Dependency.ToRdDependencyKind() == kind);

					var dependency = edge.Dependency;

					// Dispatches on the requested kind; inheritance edges carry no dependency
					// detail, while the other kinds pass the matched dependency along.
					return kind switch
					{
					    RdDependencyKind.AggregationDependency => RdAggregationEdgeData(fqn, kind, dependency, sourceTypeElement, targetTypeElement),
					    RdDependencyKind.UsageDependency => RdUsageEdgeData(fqn, kind, dependency, sourceTypeElement, targetTypeElement),
					    RdDependencyKind.InheritanceDependency => RdInheritanceEdgeData(fqn, kind, sourceTypeElement, targetTypeElement),
					    RdDependencyKind.ReturnTypeDependency => RdReturnTypeEdgeData(fqn, kind, dependency, sourceTypeElement, targetTypeElement),
					    RdDependencyKind.ConstructorInjectionDependency => RdConstructorInjectionEdgeData(fqn, kind, dependency,
					        sourceTypeElement, targetTypeElement),
					    _ => throw new InvalidOperationException($"Unknown dependency kind: {kind}")
					};
				}
			}
		}

		public void GoToDeclaration([NotNull] string clrFullName, [NotNull] string moduleId)
		{
			myShellLocks.AssertMainThread();
			// Resolves the type from the module and CLR name instead of the diagram cache, so
			// navigation does not depend on which diagram was built.
			var psiModule = mySolution.PsiModules().GetById(moduleId);
			var typeElement = mySolution.GetPsiServices().Symbols.GetSymbolScope(psiModule, false).GetTypeElementByCLRName(clrFullName);

			using (CompilationContextCookie.GetOrCreate(psiModule.GetContextFromModule()))
				using (ReadLockCookie.Create())
				{
					typeElement.Navigate(true);
				}
		}

		public void GoToDeclaration([NotNull] string clrFullName, [NotNull] string moduleId, [NotNull] string typeMemberName)
		{
			myShellLocks.AssertMainThread();
			var psiModule = mySolution.PsiModules().GetById(moduleId);
			// Takes the first member with the given short name, so among overloads the first one
			// returned by GetMembers is navigated to; First throws when no member matches.
			var typeMember =
				mySolution.GetPsiServices().Symbols.GetSymbolScope(psiModule, false).GetTypeElementByCLRName(clrFullName).GetMembers()
					.First(member => member.ShortName == typeMemberName);

			using (CompilationContextCookie.GetOrCreate(psiModule.GetContextFromModule()))
				using (ReadLockCookie.Create())
				{
					typeMember.Navigate(true);
				}
		}

		public void FindAllReferences([NotNull] string typeFullName, [NotNull] string psiModuleName)
		{
			myShellLocks.AssertMainThread();
			var psiModule = mySolution.PsiModules().GetById(psiModuleName);
			var typeElement = mySolution.GetPsiServices().Symbols.GetSymbolScope(psiModule, false).GetTypeElementByCLRName(typeFullName);

			// The resolve context comes from the module the type is looked up in, which also
			// covers a type declared in several files, such as a partial class.
			using (CompilationContextCookie.GetOrCreate(psiModule.GetContextFromModule()))
				using (ReadLockCookie.Create())
				{
					// Runs a referenced-code search on the type and shows the hits in the
					// find-results view, reusing the request in the descriptor.
					var (occurrences, searchRequest) = GetReferenceOccurrences(typeElement);

					var descriptor = new FindReferencedCodeDescriptor(searchRequest, occurrences);
					myNavigationExecutionHost.ShowFindResults(() => descriptor);
				}
		}

		public void FindAllUsages([NotNull] string typeFullName, [NotNull] string psiModuleName)
		{
			myShellLocks.AssertMainThread();
			var psiModule = mySolution.PsiModules().GetById(psiModuleName);
			var typeElement = mySolution.GetPsiServices().Symbols.GetSymbolScope(psiModule, false).GetTypeElementByCLRName(typeFullName);

			using (CompilationContextCookie.GetOrCreate(psiModule.GetContextFromModule()))
				using (ReadLockCookie.Create())
				{
					// Unlike FindAllReferences, this searches for usages of the type across its
					// search domain.
					var (occurrences, searchRequest) = GetUsageOccurrences(typeElement);

					var descriptor = new SearchUsagesDescriptor(searchRequest, occurrences);
					myNavigationExecutionHost.ShowFindResults(() => descriptor);
				}
		}

		/// <summary>
		/// Caches the graph and the element map under the title before returning, which the node
		/// and edge queries depend on.
		/// </summary>
		[NotNull]
		private TypesDependenciesGraph BuildGraphBasedOnTypeElements([NotNull] string fqn, [NotNull] IProgressIndicator pro,
			[NotNull] ICollection<ITypeElement> typeElements, bool isEap)
		{
			TypesDependenciesGraph typeDependencyGraph;
			if (!isEap)
			{
				// Both branches build the same graph; EAP mode additionally filters it afterwards.
				typeDependencyGraph = myTypeDependenciesDiagramManager.BuildTypesDiagramGraph(typeElements, pro);
			}
			else
			{
				typeDependencyGraph = myTypeDependenciesDiagramManager.BuildTypesDiagramGraph(typeElements, pro);
				FilterGraphElementsForEapAction(typeDependencyGraph);
			}
				
			// Groups by project structure and then by namespaces, in this order, on the same graph
			// instance.
			myGraphGroupingManager.GroupGraph((IDiagramGraph) typeDependencyGraph, ArchitectureGroupings.ProjectStructure);
			myGraphGroupingManager.GroupGraph((IDiagramGraph) typeDependencyGraph, ArchitectureGroupings.Namespaces);

			myFqn2Graph[fqn] = typeDependencyGraph;
			// A fresh map replaces any earlier one for this title; it holds every collected type,
			// including ones the EAP filter removed from the graph.
			myFqn2TypeElements[fqn] = new Dictionary<string, ITypeElement>();
			foreach (var typeElement in typeElements)
			{
				myFqn2TypeElements[fqn][typeElement.GetClrName().FullName] = typeElement;
			}
				
			return typeDependencyGraph;
		}
			
		[NotNull]
		private RdAggregationDependencyInfo RdAggregationEdgeData([NotNull] string fqn, RdDependencyKind kind,
			[NotNull] TypeElementsDependency dependency, [NotNull] ITypeElement sourceTypeElement, [NotNull] ITypeElement targetTypeElement)
		{
			return new RdAggregationDependencyInfo(
				richText: PopupDataProvider.GetDeclaredElementRichText(dependency.SourceDeclaredElement).ToModelRichText(),
				fqn: fqn,
				sourceTypeInfo: sourceTypeElement.ToRdTypeInfoGeneral(myIconHost),
				targetTypeInfo: targetTypeElement.ToRdTypeInfoGeneral(myIconHost),
				kind: kind);
		}

		[NotNull]
		private RdUsageDependencyInfo RdUsageEdgeData([NotNull] string fqn, RdDependencyKind kind, [NotNull] TypeElementsDependency dependency,
			[NotNull] ITypeElement sourceTypeElement, [NotNull] ITypeElement targetTypeElement)
		{
			// Only a UsagesDependency carries occurrences; for any other dependency the list is
			// left null and replaced by an empty list below.
			List<RdTypeMemberInfo> usages = null;
			if (dependency is UsagesDependency usageDependency)
				usages = usageDependency.Usages.GroupBy(occurrence => occurrence.GetTypeMember())
					.Sort((grouping1, grouping2) => grouping2.Count().CompareTo(grouping1.Count())).Select(usage =>
					{
						// Skips groups whose key is null, no longer valid, or not a type member.
						if (usage.Key?.GetValidDeclaredElement() is not ITypeMember typeMember)
							return null;

						return typeMember.ToRdTypeMemberInfo(myIconHost, usage.Count());
					}).WhereNotNull().ToList();

			return new RdUsageDependencyInfo(sourceTypeInfo: sourceTypeElement.ToRdTypeInfoGeneral(myIconHost),
				targetTypeInfo: targetTypeElement.ToRdTypeInfoGeneral(myIconHost), usages: usages ?? new List<RdTypeMemberInfo>(), fqn: fqn,
				kind: kind);
		}

		[NotNull]
		private RdInheritanceDependencyInfo RdInheritanceEdgeData([NotNull] string fqn, RdDependencyKind kind,
			[NotNull] ITypeElement sourceTypeElement, [NotNull] ITypeElement targetTypeElement)
		{
			return new RdInheritanceDependencyInfo(sourceTypeInfo: sourceTypeElement.ToRdTypeInfoGeneral(myIconHost),
				targetTypeInfo: targetTypeElement.ToRdTypeInfoGeneral(myIconHost), fqn: fqn, kind: kind);
		}

		[NotNull]
		private RdReturnTypeDependencyInfo RdReturnTypeEdgeData([NotNull] string fqn, RdDependencyKind kind,
			[NotNull] TypeElementsDependency dependency, [NotNull] ITypeElement sourceTypeElement, [NotNull] ITypeElement targetTypeElement)
		{
			return new RdReturnTypeDependencyInfo(
				richText: PopupDataProvider.GetDeclaredElementRichText(((ReturnTypeDependency) dependency).TypeMembers[0]).ToModelRichText(),
				fqn: fqn, sourceTypeInfo: sourceTypeElement.ToRdTypeInfoGeneral(myIconHost),
				targetTypeInfo: targetTypeElement.ToRdTypeInfoGeneral(myIconHost), kind: kind);
		}

		[NotNull]
		private RdConstructorInjectionDependencyInfo RdConstructorInjectionEdgeData([NotNull] string fqn, RdDependencyKind kind,
			[NotNull] TypeElementsDependency dependency, [NotNull] ITypeElement sourceTypeElement, [NotNull] ITypeElement targetTypeElement)
		{
			return new RdConstructorInjectionDependencyInfo(
				richText: PopupDataProvider.GetDeclaredElementRichText(dependency.SourceDeclaredElement).ToModelRichText(),
				fqn: fqn, sourceTypeInfo: sourceTypeElement.ToRdTypeInfoGeneral(myIconHost),
				targetTypeInfo: targetTypeElement.ToRdTypeInfoGeneral(myIconHost), kind: kind);
		}

		private (ICollection<IOccurrence> occurrences, SearchSymbolReferencedCodeRequest searchRequest) GetReferenceOccurrences(
			[NotNull] IDeclaredElement declaredElement)
		{
			var searchRequest = new SearchSymbolReferencedCodeRequest(declaredElement);
			// Returns the request along with its results so the find-results descriptor can use
			// it.
			return (searchRequest.Search(), searchRequest);
		}

		private (ICollection<IOccurrence> occurrences, SearchDeclaredElementUsagesRequest searchRequest) GetUsageOccurrences(
			[NotNull] IDeclaredElement element)
		{
			// Besides direct usages, the search also covers late-bound references and related
			// elements, within the domain the element reports.
			var searchPattern = SearchPattern.FIND_USAGES | SearchPattern.FIND_LATEBOUND_REFERENCES | SearchPattern.FIND_RELATED_ELEMENTS;
			var searchRequest = new SearchDeclaredElementUsagesRequest(element, searchPattern, element.GetSearchDomain(true));
			// Runs with a null progress indicator, so no progress is reported for this search.
			return (searchRequest.Search(NullProgressIndicator.Instance), searchRequest);
		}

		[NotNull]
		private static ICollection<ITypeElement> GetTypeElementsFromSelection(
			[CanBeNull] IEnumerable<IProjectModelElement> projectItems, bool isEap)
		{
			LocalList<ITypeElement> typeElementCollection = new LocalList<ITypeElement>();
			// The collector's second argument is 120 in EAP mode and -1 otherwise.
			var typeElementsCollector = new TypeElementsCollector(null, isEap ? 120 : -1);

			// A null selection yields an empty list, which GetTitle turns into the plain title.
			if (projectItems == null)
				return typeElementCollection.ResultingList();

			foreach (var projectItem in projectItems)
			{
				projectItem.Accept(typeElementsCollector);
			}

			typeElementCollection.AddRange(typeElementsCollector.TypeElements);

			return typeElementCollection.ResultingList();
		}

		[NotNull]
		private static double GetDispersion([NotNull] Dictionary<TypeElementsDependency, int>.ValueCollection valueCollection)
		{
			// With no edges the result is double.MaxValue; GetNodeWeight then multiplies it by
			// zero, giving a weight of zero.
			if (valueCollection.Count == 0)
				return double.MaxValue;

			var average = valueCollection.Average();
			// Sums squared deviations, divides by the count, then subtracts one. For counts {1,
			// 3}: average 2, squares 1 + 1 = 2, 2 / 2 = 1, result 0.
			return valueCollection.Sum(value => (value - average) * (value - average)) / valueCollection.Count - 1;
		}

		private static void FilterGraphElementsForEapAction([NotNull] TypesDependenciesGraph graph)
		{
			// Computes every weight first so the highest-weight node is chosen before any node is
			// removed.
			var nodesWeight = new Dictionary<IDiagramGraphNode, double>();
			foreach (var node in graph.Nodes)
			{
				nodesWeight[node] = GetNodeWeight(node);
			}

			var maxWeightNode = nodesWeight.OrderByDescending(x => x.Value).First().Key;

			// Iterates over a snapshot so nodes can be removed from the graph during the loop.
			foreach (var node in graph.Nodes.ToList())
			{
				// A node is kept only if at least one of its edges touches the highest-weight
				// node; a node with no edges passes the All check and is removed, and this
				// includes the highest-weight node itself if it has no edges.
				var hasToBeDeletedFromGraph = node.Incoming.Concat(node.Outgoing)
					.All(edge => !Equals(edge.Target, maxWeightNode) && !Equals(edge.Source, maxWeightNode));
				if (hasToBeDeletedFromGraph)
					graph.RemoveElement(node);
			}
		}

		private static double GetNodeWeight([NotNull] IDiagramGraphNode node)
		{
			// Counts how many of the node's incoming and outgoing edges share each dependency
			// object.
			var nodeDependencyCount = new Dictionary<TypeElementsDependency, int>();
			foreach (var edge in node.Incoming.Concat(node.Outgoing))
			{
				var dependency = ((ITypesRelationEdge) edge).Dependency;
				if (!nodeDependencyCount.ContainsKey(dependency))
					nodeDependencyCount[dependency] = 0;
				nodeDependencyCount[dependency]++;
			}

			var dispersion = GetDispersion(nodeDependencyCount.Values);
			// The weight is the number of distinct dependencies times the negated dispersion, so
			// nodes with more distinct dependencies and more even counts rank higher. For counts
			// {1, 3}: 2 × -0 = 0.
			return nodeDependencyCount.Count * -dispersion;
		}

		private static string GetTitle([NotNull] ICollection<ITypeElement> typeElements)
		{
			if (typeElements.IsEmpty())
				return "Type Dependencies Diagram";

			// One type gives "Type Dependencies Diagram for Foo"; several give "Type Dependencies
			// Diagram for Foo and other elements", where Foo is the first collected element, so
			// different selections can share one cache key.
			var fqn = typeElements.Count == 1
				? typeElements.FirstOrDefault()?.ShortName
				: typeElements.FirstOrDefault()?.ShortName + " and other elements";

			return "Type Dependencies Diagram for " + fqn;
		}
	}
}
