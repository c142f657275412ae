// Stand-in for the vendor platform's IProjectHost: what loads and edits the projects of one kind.
namespace JetBrains.ProjectModel.ProjectsHost
{
  public interface IProjectHost
  {
    /// <summary>How the project file lists the item.</summary>
    IProjectHostItemDescriptor Describe(IProjectMark projectMark, IProjectItem item);
  }
}
