/*
 * Removes nodes, edges or group nodes from a dependency diagram at the client's request. Each
 * method clones the graph first and returns the difference as a diff model. Nodes are found by CLR
 * name and module id, edges by the CLR full names of both ends, and groups by id. After removing
 * nodes or groups, the code prunes folders that are left empty.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.Parts;
using JetBrains.Application.UI.Diagramming;
using JetBrains.Application.UI.Diagramming.API;
using JetBrains.Rider.Backend.Platform.Icons;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.Diagrams.TypeDiagrams;
using JetBrains.MelbeTra.Feature.Services.Diagrams.TypeDiagrams.Graph;
using JetBrains.MelbeTra.Feature.Services.Diagrams.TypeDiagrams.Graph.Impl;
using JetBrains.Rider.Model;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Diagrams.TypeDiagram.Handlers
{
  [SolutionComponent(Instantiation.ContainerAsyncPrimaryThread)]
  public class RiderRemoveElementsHandler
  {
    private readonly ISolution mySolution;
    private readonly IconHost myIconHost;

    public RiderRemoveElementsHandler(ISolution solution, IconHost iconHost)
    {
      mySolution = solution;
      myIconHost = iconHost;
    }

    [NotNull]
    public RdTypeDependencyDiagramDiffModel RemoveNodesFromGraph([NotNull] string fqn, [NotNull] List<RdDiagramClrNode> nodes, [NotNull] TypesDependenciesGraph graph)
    {
      var clone = (TypesDependenciesGraph) graph.Clone();

      foreach (var node in nodes)
      {
        // The type is resolved from its CLR name and module id, then used to find its node in the
        // graph.
        var typeElement = RiderTypeDependencyDiagramUtil.GetTypeElement(mySolution, node.ClrFullName, node.PsiModuleId);
        var typeElementNode = graph.GetTypeElementNode(typeElement);
        graph.RemoveNode(typeElementNode);
      }

      // Removing types can leave group folders with nothing inside. They are pruned before the
      // diff so the client drops them too.
      ClearEmptyFolders(graph);
      
      var diffs = TypeDependencyDiagramUtils.GetDiff(clone, graph);
      return diffs.ToRdTypeDependencyDiagramDiffModel(myIconHost, fqn);
    }


    [NotNull]
    public RdTypeDependencyDiagramDiffModel RemoveEdgesFromGraph([NotNull] string fqn, [NotNull] List<RdDiagramDependencyEdge> edges, [NotNull] TypesDependenciesGraph graph)
    {
      var clone = (TypesDependenciesGraph) graph.Clone();

      foreach (var edge in edges)
      {
        // Each requested edge removes at most one graph edge. The break leaves the loop at the
        // first match, right after graph.Edges has changed. Edges whose ends are not type element
        // nodes are skipped.
        foreach (var f in graph.Edges)
        {
          if (!(f.Source is TypeElementNode sourceNode))  
            continue;
          if (!(f.Target is TypeElementNode targetNode))  
            continue;
          // Only the full names of the two ends are compared, not their modules.
          if (sourceNode.TypeElement.GetClrName().FullName != edge.Source.ClrFullName)
            continue;
          if (targetNode.TypeElement.GetClrName().FullName != edge.Target.ClrFullName)
            continue;
          graph.RemoveEdge(f);
          break;
        }
      }
      
      var diffs = TypeDependencyDiagramUtils.GetDiff(clone, graph);
      return diffs.ToRdTypeDependencyDiagramDiffModel(myIconHost, fqn);
    }

    [NotNull]
    public RdTypeDependencyDiagramDiffModel RemoveGroupNodesFromGraph([NotNull] string fqn, [NotNull] List<string> groupNodeIds, [NotNull] TypesDependenciesGraph graph)
    {
      var clone = (TypesDependenciesGraph) graph.Clone();

      foreach (var nodeId in groupNodeIds)
      {
        // Only the first group node with that id is removed.
        foreach (var groupNode in graph.GroupNodes)
        {
          if (groupNode.GetGroupNodeId() != nodeId)
            continue;
          RemoveGroupNodeWithNestedElements(groupNode, graph);
          break;
        }
      }
      
      ClearEmptyFolders(graph);
      
      var diffs = TypeDependencyDiagramUtils.GetDiff(clone, graph);
      return diffs.ToRdTypeDependencyDiagramDiffModel(myIconHost, fqn);
    }

    private static void RemoveGroupNodeWithNestedElements([NotNull] IDiagramGroupNode groupNode, [NotNull] DiagramGraphBase graph)
    {
      // The nested elements are copied into a new list, because removing them changes the
      // collection being enumerated.
      foreach (var element in new List<IDiagramGraphElement>(groupNode.NestedElements))
      {
        if (element is IDiagramGroupNode nestedGroupNode)
        {
          // Nested groups are cleared depth-first: their contents go first, then the group itself.
          RemoveGroupNodeWithNestedElements(nestedGroupNode, graph);
        }
        else
        {
          graph.RemoveElement(element);
        }
      }
      graph.RemoveNode(groupNode);
    }

    private static void ClearEmptyFolders([NotNull] IDiagramGraph graph)
    {
      var elementsToDelete = new List<IDiagramGraphElement>();
      // Group nodes are visited in ascending Level order.
      var orderedGroupNodes = graph.GroupNodes.OrderBy(node => node.Level);
      foreach (IDiagramGroupNode groupNode in orderedGroupNodes)
      {
        if (groupNode.NestedElements.IsEmpty())
          elementsToDelete.Add(groupNode);
        // A group also goes when all its nested elements are already marked. That works only for
        // elements marked earlier in the Level order.
        if (groupNode.NestedElements.Except(elementsToDelete).IsEmpty())
          elementsToDelete.Add(groupNode);
      }

      // Deletions are collected first and applied after the loop, so graph.GroupNodes is not
      // changed while it is being enumerated.
      foreach (IDiagramGraphElement elementToDelete in elementsToDelete)
      {
        graph.RemoveElement(elementToDelete);
      }
    }
  }
}
