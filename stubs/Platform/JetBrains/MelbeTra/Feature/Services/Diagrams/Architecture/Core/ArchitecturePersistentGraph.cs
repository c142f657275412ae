// Stand-in for the vendor platform's persistent architecture graph: the projects of a solution (or of
// a saved file) and their references; bound to a solution, it marks what the solution added or removed.
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.UI.Diagramming;
using JetBrains.Application.UI.Diagramming.API;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.Diagrams.Architecture.Core
{
  public class ArchitecturePersistentGraph : IArchitecturePersistentGraph
  {
    public ICollection<IDiagramGraphNode> Nodes { get; } = new List<IDiagramGraphNode>();
    public ICollection<IDiagramGraphEdge> Edges { get; } = new List<IDiagramGraphEdge>();

    public ArchitectureProjectNode AddNode(string name, IProject project)
    {
      var node = new ArchitectureProjectNode(name, project);
      Nodes.Add(node);
      return node;
    }

    public ArchitectureModuleToModuleReference AddEdge(ArchitectureProjectNode source, ArchitectureProjectNode target)
    {
      var edge = new ArchitectureModuleToModuleReference(source, target);
      Edges.Add(edge);
      return edge;
    }

    public IDiagramGraphElement TryGetGraphElement(IProject project) =>
      Nodes.OfType<ArchitectureProjectNode>().FirstOrDefault(node => Equals(node.Project, project));

    /// <summary>The solution's projects whose nodes the graph takes: its own, without solution folders.</summary>
    public static IEnumerable<IProject> GraphProjects(ISolution solution) =>
      solution.GetAllProjects().Where(project => project.IsProjectFromUserView() && !project.IsSolutionFolder());

    public void BindToCurrentSolution(ISolution solution)
    {
      var projects = GraphProjects(solution).ToList();
      var nodes = Nodes.OfType<ArchitectureProjectNode>().ToList();
      foreach (var node in nodes)
      {
        node.Project = projects.FirstOrDefault(project => project.Name == node.Name);
        node.Kind = node.Project == null ? ElementKind.Removed : ElementKind.Unchanged;
      }
      foreach (var project in projects.Where(project => nodes.All(node => node.Project != project)))
        AddNode(project.Name, project).Kind = ElementKind.Added;

      var byProject = Nodes.OfType<ArchitectureProjectNode>().Where(node => node.Project != null).ToDictionary(node => node.Project);
      foreach (var edge in Edges.OfType<ArchitectureModuleToModuleReference>())
        edge.Kind = edge.IsValid && ((ArchitectureProjectNode)edge.Source).Project.GetProjectReferences(null).Any(r => r.ResolveResult() == ((ArchitectureProjectNode)edge.Target).Project)
          ? ElementKind.Unchanged : ElementKind.Removed;
      foreach (var source in byProject.Values)
        foreach (var referenced in source.Project.GetProjectReferences(null).Select(r => r.ResolveResult()).Where(p => p != null && byProject.ContainsKey(p)))
          if (source.Outgoing.All(edge => edge.Target != byProject[referenced]))
            AddEdge(source, byProject[referenced]).Kind = ElementKind.Added;
    }
  }
}
