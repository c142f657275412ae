// Stand-in for the vendor platform's GraphGroupingManager: groups the types of a type-dependency diagram by the projects
// that declare them, then, within those, by their namespaces.
using System.Linq;
using JetBrains.Application.UI.Diagramming;
using JetBrains.Application.UI.Diagramming.API;
using JetBrains.MelbeTra.Feature.Services.Diagrams.TypeDiagrams.Graph;
using JetBrains.MelbeTra.Feature.Services.Diagrams.TypeDiagrams.Graph.Impl;
using JetBrains.MelbeTra.Psi;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.Diagrams.Architecture.Grouping
{
  [SolutionComponent]
  public class GraphGroupingManager
  {
    public void GroupGraph(IDiagramGraph graph, ArchitectureGroupings grouping)
    {
      var diagramGraph = (DiagramGraphBase)graph;
      if (grouping == ArchitectureGroupings.ProjectStructure)
      {
        // The groups are made anew from the projects of the graph's types.
        foreach (var group in graph.GroupNodes.ToList()) diagramGraph.RemoveElement(group);
        foreach (var byProject in graph.Nodes.OfType<ITypeElementNode>().GroupBy(node => node.TypeElement.GetSourceFiles().FirstOrDefault()?.GetProject())
                   .Where(byProject => byProject.Key != null))
        {
          var group = new ProjectFolderGroupNode(byProject.Key, 0);
          foreach (var node in byProject) group.NestedElements.Add(node);
          diagramGraph.AddNode(group);
        }
      }
      else if (grouping == ArchitectureGroupings.Namespaces)
      {
        foreach (var projectGroup in graph.GroupNodes.OfType<ProjectFolderGroupNode>().ToList())
        foreach (var byNamespace in projectGroup.NestedElements.OfType<ITypeElementNode>()
                   .GroupBy(node => node.TypeElement.GetContainingNamespace()?.QualifiedName).Where(byNamespace => !string.IsNullOrEmpty(byNamespace.Key)).ToList())
        {
          var group = new NamespaceGroupNode(byNamespace.Key, projectGroup.Level + 1);
          foreach (var node in byNamespace)
          {
            projectGroup.NestedElements.Remove(node);
            group.NestedElements.Add(node);
          }
          projectGroup.NestedElements.Add(group);
          diagramGraph.AddNode(group);
        }
      }
    }
  }
}
