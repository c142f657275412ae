// Stand-in for the vendor platform's IProjectItem: a file or folder of a project at its location.
using JetBrains.Util;

namespace JetBrains.ProjectModel
{
  public interface IProjectItem : IProjectModelElement, IProjectElement
  {
    VirtualFileSystemPath Location { get; }
    IProject GetProject();

    /// <summary>Whether the item stands outside its project's folder (a link to it).</summary>
    bool IsLinked => GetProject() is { } project && !project.Location.FullPath.Equals(Location.FullPath)
      && !Location.FullPath.StartsWith(project.Location.FullPath + "/");
  }
}
