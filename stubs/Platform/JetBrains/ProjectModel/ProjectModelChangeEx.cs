// Stand-in for the vendor platform's project of a project model change: the project that the changed
// element belonged to as the change found it.
namespace JetBrains.ProjectModel
{
  public static class ProjectModelChangeEx
  {
    /// <summary>The changed project, or the project of the changed item; null for the solution's own changes.</summary>
    public static IProject GetOldProject(this ProjectModelChange change) =>
      change.ProjectModelElement as IProject ?? (change.ProjectModelElement as IProjectItem)?.GetProject();
  }
}
