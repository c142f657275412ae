// Stand-in for the vendor platform's architecture graph manager: the graph of a solution's projects
// and their project references, and the views of it.
using System.Linq;
using JetBrains.Application.UI.Diagramming;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.Diagrams.Architecture.Core
{
  [SolutionComponent]
  public class ArchitectureGraphManager : IArchitectureGraphManager
  {
    public IArchitecturePersistentGraph BuildFromSolution(ISolution solution)
    {
      var graph = new ArchitecturePersistentGraph();
      var nodes = ArchitecturePersistentGraph.GraphProjects(solution).ToDictionary(project => project, project => graph.AddNode(project.Name, project));
      foreach (var (project, node) in nodes)
        foreach (var referenced in project.GetProjectReferences(null).Select(reference => reference.ResolveResult()))
          if (referenced != null && nodes.TryGetValue(referenced, out var target))
            graph.AddEdge(node, target);
      return graph;
    }

    public IArcitectureViewGraph GetViewModel(IArchitecturePersistentGraph persistentGraph, GraphInputSettings settings)
    {
      var view = new ArchitectureViewGraph();
      foreach (var node in persistentGraph.Nodes.OfType<ArchitectureProjectNode>())
        if (settings.Scope.Contains(node.Project) || settings.ShowDiff && node.Kind == ElementKind.Removed)
          view.Nodes.Add(node);
      foreach (var edge in persistentGraph.Edges)
        if (view.Nodes.Contains(edge.Source) && view.Nodes.Contains(edge.Target) && (settings.ShowDiff || ((ArchitectureGraphElementBase)edge).Kind != ElementKind.Removed))
          view.Edges.Add(edge);
      if (settings.Groupings != ArchitectureGroupings.SolutionFolders || view.Nodes.Count == 0) return view;

      var solution = view.Nodes.OfType<ArchitectureProjectNode>().Select(node => node.Project?.GetSolution()).FirstOrDefault(s => s != null);
      var folders = solution?.GetAllProjects().Where(project => project.IsSolutionFolder()).ToDictionary(folder => folder.GetProjectMark(), folder => new SolutionFolderGroupNode(folder));
      foreach (var (mark, group) in folders ?? new System.Collections.Generic.Dictionary<JetBrains.ProjectModel.ProjectsHost.IProjectMark, SolutionFolderGroupNode>())
      {
        foreach (var child in mark.Children)
          if (folders.TryGetValue(child, out var nested)) group.NestedElements.Add(nested);
          else if (view.Nodes.OfType<ArchitectureProjectNode>().FirstOrDefault(node => Equals(node.ProjectMark, child)) is { } node) group.NestedElements.Add(node);
        if (group.NestedElements.Count > 0) view.GroupNodes.Add(group);
      }
      return view;
    }
  }
}
