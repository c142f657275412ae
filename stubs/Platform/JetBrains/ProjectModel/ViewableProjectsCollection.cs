// Stand-in for the vendor platform's collection of the solution's projects: the projects that the
// solution holds when it opens (the stand-in project model loads them all at once).
using JetBrains.Collections.Viewable;

namespace JetBrains.ProjectModel
{
  [SolutionComponent]
  public class ViewableProjectsCollection : IViewableProjectsCollection
  {
    public ViewableProjectsCollection(ISolution solution)
    {
      foreach (var project in solution.GetAllProjects()) Projects.Add(project);
    }

    public ViewableSet<IProject> Projects { get; } = new ViewableSet<IProject>();
  }
}
