// Stand-in for the vendor platform's ProjectModelGraphUtils: the difference of two views of a graph,
// and the projects that a selection of the project model holds.
using System.Collections.Generic;
using System.Linq;
using JetBrains.MelbeTra.Feature.Services.Diagrams.Architecture.Graph;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.Diagrams.Architecture.Utils
{
  public static class ProjectModelGraphUtils
  {
    public static GraphDiff GetDiff(IProjectModelGraph oldView, IProjectModelGraph newView)
    {
      var diff = new GraphDiff();
      diff.NewElements.AddRange(newView.Nodes.Where(node => !oldView.Nodes.Contains(node)));
      diff.NewElements.AddRange(newView.Edges.Where(edge => !oldView.Edges.Contains(edge)));
      diff.NewElements.AddRange(newView.GroupNodes.Where(group => !oldView.GroupNodes.Contains(group)));
      diff.ElementsToRemove.AddRange(oldView.Nodes.Where(node => !newView.Nodes.Contains(node)));
      diff.ElementsToRemove.AddRange(oldView.Edges.Where(edge => !newView.Edges.Contains(edge)));
      diff.ElementsToRemove.AddRange(oldView.GroupNodes.Where(group => !newView.GroupNodes.Contains(group)));
      return diff;
    }

    /// <summary>The selected projects and those of the selected solution folders and project items.</summary>
    public static ICollection<IProject> CollectProjects(List<IProjectModelElement> elements)
    {
      var solution = elements.FirstOrDefault()?.GetSolution();
      var projects = new List<IProject>();
      foreach (var element in elements)
        if (element is IProject { } project && project.IsSolutionFolder())
          projects.AddRange(solution.GetAllProjects().Where(p => project.GetProjectMark().Children.Contains(p.GetProjectMark()) && !p.IsSolutionFolder()));
        else if (element is IProjectItem item && item.GetProject() is { } owner)
          projects.Add(owner);
      return projects.Distinct().ToList();
    }
  }
}
