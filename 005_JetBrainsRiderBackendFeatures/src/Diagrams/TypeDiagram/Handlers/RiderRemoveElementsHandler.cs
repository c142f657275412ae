/*
 * Removes nodes, edges or whole groups from a type dependency graph and returns the resulting
 * diff. Each public method clones the graph, edits it in place and compares the clone with the
 * result. Nodes are found by resolving a CLR name and module id to a type element, edges by CLR
 * names and groups by id. After removing nodes or groups, group nodes left with nothing inside are
 * also dropped.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.UI.Diagramming;
using JetBrains.Application.UI.Diagramming.API;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.Diagrams.TypeDiagrams;
using JetBrains.MelbeTra.Feature.Services.Diagrams.TypeDiagrams.Graph;
using JetBrains.MelbeTra.Feature.Services.Diagrams.TypeDiagrams.Graph.Impl;
using JetBrains.Rider.Backend.Platform.Icons;
using JetBrains.Rider.Model;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Diagrams.TypeDiagram.Handlers
{
  [SolutionComponent]
  public class RiderRemoveElementsHandler
  {
    [NotNull] private readonly ISolution mySolution;
    [NotNull] private readonly IconHost myIconHost;

    public RiderRemoveElementsHandler([NotNull] ISolution solution, [NotNull] IconHost iconHost)
    {
      mySolution = solution;
      myIconHost = iconHost;
    }
    
    [NotNull]
    public RdTypeDependencyDiagramDiffModel RemoveNodesFromGraph([NotNull] string fqn, [NotNull] List<RdDiagramClrNode> nodes, [NotNull] TypesDependenciesGraph graph)
    {
      var oldGraph = (TypesDependenciesGraph)graph.Clone();
      foreach (var rdDiagramClrNode in nodes)
      {
        var typeElement = RiderTypeDependencyDiagramUtil.GetTypeElement(mySolution, rdDiagramClrNode.ClrFullName, rdDiagramClrNode.PsiModuleId);
        var node = graph.GetTypeElementNode(typeElement);
        graph.RemoveNode(node);
      }
      ClearEmptyFolders(graph);
      return TypeDependencyDiagramUtils.GetDiff(oldGraph, graph).ToRdTypeDependencyDiagramDiffModel(myIconHost, fqn);
    }
    
    [NotNull]
    public RdTypeDependencyDiagramDiffModel RemoveEdgesFromGraph([NotNull] string fqn, [NotNull] List<RdDiagramDependencyEdge> edges, [NotNull] TypesDependenciesGraph graph)
    {
      var oldGraph = (TypesDependenciesGraph)graph.Clone();
      foreach (var rdDiagramDependencyEdge in edges)
      {
        foreach (var edge in graph.Edges)
        {
          // Only edges whose ends are both type element nodes are compared, and a match uses full
          // CLR names alone, so module ids play no part.
          if (edge.Source is TypeElementNode source && edge.Target is TypeElementNode target)
          {
            if (source.TypeElement.GetClrName().FullName != rdDiagramDependencyEdge.Source.ClrFullName) continue;
            if (target.TypeElement.GetClrName().FullName != rdDiagramDependencyEdge.Target.ClrFullName) continue;
            graph.RemoveEdge(edge);
            // At most one graph edge is removed per requested edge, and the loop ends right after
            // the removal instead of enumerating the changed Edges collection.
            break;
          }
        }      
      }
      return TypeDependencyDiagramUtils.GetDiff(oldGraph, graph).ToRdTypeDependencyDiagramDiffModel(myIconHost, fqn);
    }
    
    [NotNull]
    public RdTypeDependencyDiagramDiffModel RemoveGroupNodesFromGraph([NotNull] string fqn, [NotNull] List<string> groupNodeIds, [NotNull] TypesDependenciesGraph graph)
    {
      var oldGraph = (TypesDependenciesGraph)graph.Clone();
      foreach (var groupNodeId in groupNodeIds)
      {
        foreach (var groupNode in graph.GroupNodes)
        {
          if (groupNode.GetGroupNodeId() != groupNodeId) continue;
          RemoveGroupNodeWithNestedElements(groupNode, graph);
          break;
        }
      }
      ClearEmptyFolders(graph);
      return TypeDependencyDiagramUtils.GetDiff(oldGraph, graph).ToRdTypeDependencyDiagramDiffModel(myIconHost, fqn);
    }

    private static void RemoveGroupNodeWithNestedElements([NotNull] IDiagramGroupNode groupNode, [NotNull] DiagramGraphBase graph)
    {
      // The nested elements are copied into a new list, so removals during the loop do not
      // enumerate the live collection; nested groups are emptied recursively before their own node
      // goes.
      foreach (var nestedElement in new List<IDiagramGraphElement>(groupNode.NestedElements))
      {
        if (nestedElement is IDiagramGroupNode nestedGroupNode)
        {
          RemoveGroupNodeWithNestedElements(nestedGroupNode, graph);
          continue;
        }
        graph.RemoveElement(nestedElement);
      }
      graph.RemoveNode(groupNode);
    }
    
    private static void ClearEmptyFolders([NotNull] IDiagramGraph graph)
    {
      var removedElements = new List<IDiagramGraphElement>();
      // A group counts as empty if it holds nothing or only elements already marked, which catches
      // only groups visited earlier in Level order; removal waits until the scan ends so
      // GroupNodes is not changed while enumerated.
      foreach (var groupNode in graph.GroupNodes.OrderBy(node => node.Level))
      {
        if (groupNode.NestedElements.IsEmpty()) removedElements.Add(groupNode);
        if (groupNode.NestedElements.Except(removedElements).IsEmpty()) removedElements.Add(groupNode);
      }

      foreach (var element in removedElements)
      {
        graph.RemoveElement(element);
      }
    }
  }
}
