// Stand-in for the vendor platform's SolutionHostSyncListener: a component that the solution host
// tells after it updated (reloaded) or removed a project.
namespace JetBrains.ProjectModel.ProjectsHost.SolutionHost
{
  public abstract class SolutionHostSyncListener
  {
    public virtual void AfterUpdateProject(ProjectHostChange change) { }

    public virtual void AfterRemoveProject(ProjectHostChange change) { }
  }
}
