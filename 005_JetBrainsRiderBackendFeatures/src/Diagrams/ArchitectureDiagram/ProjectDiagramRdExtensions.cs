/*
 * Converts architecture-diagram graph objects (project nodes, solution-folder groups, edges and
 * graph diffs) into the Rd model types sent to the frontend. A project node that is still valid
 * becomes an id-only RdDiagramNode, with the id looked up through the ProjectModelViewHost from
 * its project mark. An invalid node can no longer be resolved that way, so it is sent by name
 * together with its diff kind. ToRdModel builds a full snapshot of a graph. ToRdDiagramDiff builds
 * an incremental add/remove update and returns None when nothing changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.UI.Diagramming;
using JetBrains.Application.UI.Diagramming.API;
using JetBrains.Core;
using JetBrains.Rider.Backend.Features.Diagrams.Common;
using JetBrains.MelbeTra.Feature.Services.Diagrams.Architecture;
using JetBrains.MelbeTra.Feature.Services.Diagrams.Architecture.Compatibility;
using JetBrains.MelbeTra.Feature.Services.Diagrams.Architecture.Core;
using JetBrains.MelbeTra.Feature.Services.Diagrams.Architecture.Graph;
using JetBrains.Rider.Model;
using JetBrains.RdBackend.Common.Features.ProjectModel.View;
using JetBrains.MelbeTra.Feature.Services.Diagrams.Architecture.Utils;
using JetBrains.Util;
using ElementKind = JetBrains.Application.UI.Diagramming.ElementKind;

namespace JetBrains.Rider.Backend.Features.Diagrams.ArchitectureDiagram
{
  public static class ProjectDiagramRdExtensions
  {
    public static RdDiagramNode ToRdNode(this ArchitectureProjectNode node, ProjectModelViewHost host) =>
      new RdDiagramNode(host.GetIdByItem(node.ProjectMark));

    public static RdDiagramDiffNode ToRdDiagramDiffNode(this ArchitectureProjectNode node) =>
      new RdDiagramDiffNode(node.Name, node.Kind.ToRdDiffKind());

    public static RdDiagramDiffEdge ToRdDiagramDiffEdge(this IProjectModelEdge edge, ProjectModelViewHost host)
    {
      var source = edge.Source.ToMostConcreteRdNode(host);
      var target = edge.Target.ToMostConcreteRdNode(host);
      return new RdDiagramDiffEdge(edge.Kind.ToRdDiffKind(), source, target);
    }

    /// <summary>
    /// Picks the most specific form the frontend can use for one end of a diff edge. It returns an
    /// id-based node only when the end is a valid ArchitectureProjectNode with a project mark. In
    /// every other case, such as a removed project, it returns a name-only node.
    /// </summary>
    private static RdDiagramNodeBase ToMostConcreteRdNode(this IDiagramGraphNode node, ProjectModelViewHost host)
    {
      var arch = node as ArchitectureProjectNode;
      if (arch != null && node.IsValid && arch.ProjectMark != null)
        return new RdDiagramNode(host.GetIdByItem(arch.ProjectMark));

      return node.ToRdNamedNode();
    }

    public static RdDiagramNamedNode ToRdNamedNode(this IDiagramGraphNode node) => new RdDiagramNamedNode(node.Name);

    /// <summary>
    /// Only Changed, Added and Removed have an Rd counterpart. Any other kind throws, so only
    /// elements already marked as part of a diff should reach this.
    /// </summary>
    public static RdDiffKind ToRdDiffKind(this ElementKind kind)
    {
      switch (kind)
      {
        case ElementKind.Changed:
          return RdDiffKind.CHANGED;
        case ElementKind.Added:
          return RdDiffKind.ADDED;
        case ElementKind.Removed:
          return RdDiffKind.REMOVED;
      }

      throw new ArgumentOutOfRangeException(nameof(kind), kind, "Wrong element kind for diff");
    }

    /// <summary>
    /// Throws unless both ends are ArchitectureProjectNode instances, because the endpoints are
    /// sent only as project ids.
    /// </summary>
    public static RdDiagramEdge ToRdEdge(this IDiagramGraphEdge edge, ProjectModelViewHost host)
    {
      var source = edge.Source as ArchitectureProjectNode;
      var target = edge.Target as ArchitectureProjectNode;
      if (source == null || target == null)
        throw new System.IO.InvalidDataException("Source or target of $" + edge.Name + " is null or not an ArchitectureProjectNode");

      // Only module-to-module references carry a weight. Every other edge gets -1, so a weight of
      // -1 means the edge has no weight.
      var transition = edge as IArchitectureModuleToModuleReference;
      return transition != null
        ? new RdDiagramEdge(transition.Weight, source.ToRdNode(host), target.ToRdNode(host))
        : new RdDiagramEdge(-1, source.ToRdNode(host), target.ToRdNode(host));
    }

    /// <summary>
    /// Each child is reduced to an id-only node: subfolders by their folder id and projects by
    /// their mark. Nested elements of any other type are dropped without error.
    /// </summary>
    public static RdDiagramGroupNode ToRdNode(this SolutionFolderGroupNode node, ProjectModelViewHost host)
    {
      var id = host.GetIdByItem(node.ProjectFolder);
      var nested = new List<RdDiagramNodeBase>(node.NestedElements.Count);
      foreach (var element in node.NestedElements)
      {
        switch (element)
        {
          case SolutionFolderGroupNode sfgNode:
            nested.Add(new RdDiagramNode(host.GetIdByItem(sfgNode.ProjectFolder)));
            break;
          case ArchitectureProjectNode apNode:
            nested.Add(new RdDiagramNode(host.GetIdByItem(apNode.ProjectMark)));
            break;
        }
      }
      return new RdDiagramGroupNode(id, nested);
    }

    /// <summary>
    /// Group nodes that are not SolutionFolderGroupNode are left out of the model.
    /// </summary>
    public static RdProjectDiagramModel ToRdModel(this IProjectModelGraph graph, string name, ProjectModelViewHost host)
    {
      var nodes = new List<RdDiagramNodeBase>();
      var edges = new List<RdDiagramEdge>();
      var groupNodes = graph.GroupNodes.OfType<SolutionFolderGroupNode>()
        .Select(x => x.ToRdNode(host))
        .ToList();
      var diffNodes = new List<RdDiagramDiffNode>();
      var diffEdges = new List<RdDiagramDiffEdge>();

      // Valid project nodes go into the normal node list. Invalid ones are sent separately by name
      // with their diff kind.
      foreach (var node in graph.Nodes.OfType<ArchitectureProjectNode>())
        if (node.IsValid)
          nodes.Add(node.ToRdNode(host));
        else diffNodes.Add(node.ToRdDiagramDiffNode());

      // An edge with both ends valid is converted by ToRdEdge, which throws if either end is not a
      // project node. An edge with an invalid end becomes a diff edge only if it is an
      // IProjectModelEdge; otherwise it is dropped.
      foreach (var edge in graph.Edges)
        if (edge.Target.IsValid && edge.Source.IsValid)
          edges.Add(edge.ToRdEdge(host));
        else if (edge is IProjectModelEdge proj)
          diffEdges.Add(proj.ToRdDiagramDiffEdge(host));

      return new RdProjectDiagramModel(diffNodes, diffEdges, name, nodes, edges, groupNodes);
    }

    public static Maybe<RdDiagramModelDiff> ToRdDiagramDiff(this GraphDiff diff, ProjectModelViewHost host, string fqn)
    {
      var nodesToAdd = new List<RdDiagramNode>();
      var nodesToRemove = new List<RdDiagramNode>();
      var edgesToAdd = new List<RdDiagramEdge>();
      var edgesToRemove = new List<RdDiagramEdge>();
      var groupNodesToAdd = new List<RdDiagramGroupNode>();
      var groupNodesToRemove = new List<RdDiagramGroupNode>();

      // Each added element is sorted into a list by its runtime type. The switch checks project
      // nodes before edges, and elements of any other type are ignored.
      foreach (var element in diff.NewElements)
        switch (element)
        {
          case ArchitectureProjectNode node:
            nodesToAdd.Add(node.ToRdNode(host));
            break;
          case IDiagramGraphEdge edge:
            edgesToAdd.Add(edge.ToRdEdge(host));
            break;
          case SolutionFolderGroupNode groupNode:
            groupNodesToAdd.Add(groupNode.ToRdNode(host));
            break;
        }

      // Removed elements go through the same type switch, so removed edges also need project nodes
      // at both ends.
      foreach (var element in diff.ElementsToRemove)
      {
        switch (element)
        {
          case ArchitectureProjectNode node:
            nodesToRemove.Add(node.ToRdNode(host));
            break;
          case IDiagramGraphEdge edge:
            edgesToRemove.Add(edge.ToRdEdge(host));
            break;
          case SolutionFolderGroupNode groupNode:
            groupNodesToRemove.Add(groupNode.ToRdNode(host));
            break;
        }
      }

      // Returning None when all six lists are empty lets callers skip sending an empty update.
      if (!nodesToAdd.Any() && !nodesToRemove.Any() && !edgesToAdd.Any() && !edgesToRemove.Any() &&
          !groupNodesToRemove.Any() && !groupNodesToAdd.Any()) return Maybe<RdDiagramModelDiff>.None;

      return new Maybe<RdDiagramModelDiff>(new RdDiagramModelDiff(fqn, nodesToAdd, nodesToRemove, edgesToAdd,
        edgesToRemove, groupNodesToAdd, groupNodesToRemove));
    }
  }
}
