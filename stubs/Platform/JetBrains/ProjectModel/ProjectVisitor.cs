// Stand-in for the vendor platform's ProjectVisitor: visits the projects of a solution and their files.
namespace JetBrains.ProjectModel
{
  public abstract class ProjectVisitor
  {
    public virtual void VisitProject(IProject project)
    {
      foreach (var file in project.GetAllProjectFiles()) VisitProjectFile(file);
    }

    public virtual void VisitProjectFile(IProjectFile projectFile)
    {
    }
  }
}
