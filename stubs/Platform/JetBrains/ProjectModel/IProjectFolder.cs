// Stand-in for the vendor platform's IProjectFolder: a folder of a project.
namespace JetBrains.ProjectModel
{
  public interface IProjectFolder : IProjectItem
  {
    /// <summary>The folder that holds this one (the project at its top; none for the project itself).</summary>
    IProjectFolder ParentFolder => this is IProject || GetProject() is not { } project ? null
      : !Equals(Location.Parent, project.Location) ? new Impl.ProjectFolderImpl(project, Location.Parent) : project;
  }
}
