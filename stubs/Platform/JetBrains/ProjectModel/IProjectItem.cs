// Stand-in for the vendor platform's IProjectItem: an item (folder, file or project) of a project.
using JetBrains.Util;

namespace JetBrains.ProjectModel
{
  public interface IProjectItem : IProjectModelElement
  {
    VirtualFileSystemPath Location { get; }
    IProject GetProject();
  }
}
