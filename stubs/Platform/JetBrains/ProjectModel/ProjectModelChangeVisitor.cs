// Stand-in for the vendor platform's ProjectModelChangeVisitor: visits a change of the project model.
namespace JetBrains.ProjectModel
{
  public abstract class ProjectModelChangeVisitor
  {
    public virtual void VisitDelta(ProjectModelChange change)
    {
    }
  }
}
