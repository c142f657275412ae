// Stand-in for the vendor platform's visiting of the project model: a solution hands each of its
// projects to the visitor.
namespace JetBrains.ProjectModel
{
  public static class ProjectVisitorEx
  {
    public static void Accept(this ISolution solution, ProjectVisitor visitor)
    {
      foreach (var project in solution.GetAllProjects()) visitor.VisitProject(project);
    }
  }
}
