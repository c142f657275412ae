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

    /// <summary>Visits the projects of a solution, a project, or the files of a folder or a file.</summary>
    public static void Accept(this IProjectModelElement element, ProjectVisitor visitor)
    {
      switch (element)
      {
        case ISolution solution: solution.Accept(visitor); break;
        case IProject project: visitor.VisitProject(project); break;
        case IProjectFile file: visitor.VisitProjectFile(file); break;
        case IProjectFolder folder:
          foreach (var file in folder.GetProject()?.GetAllProjectFiles() ?? new IProjectFile[0])
            if (folder.Location.IsPrefixOf(file.Location)) visitor.VisitProjectFile(file);
          break;
      }
    }
  }
}
