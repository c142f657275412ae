// Stand-in for the vendor platform's IProjectItem: a file or folder of a project at its location.
using JetBrains.Util;

namespace JetBrains.ProjectModel
{
  public interface IProjectItem : IProjectModelElement, IProjectElement
  {
    VirtualFileSystemPath Location { get; }
    IProject GetProject();

    /// <summary>The folder of the project that holds the item (the project itself at its top; none for a project).</summary>
    IProjectFolder ParentFolder => this is IProject ? null : GetProject() is { } project && !Equals(Location.Parent, project.Location)
      ? new ProjectFolderImpl(project, Location.Parent) : GetProject();

    /// <summary>What the item is: a project, a folder of one or a file.</summary>
    ProjectItemKind Kind => this is IProject ? ProjectItemKind.PROJECT : this is IProjectFolder ? ProjectItemKind.FOLDER : ProjectItemKind.FILE;
  }
}
