// Stand-in for the vendor platform's IProjectItem: a file or folder of a project at its location.
using JetBrains.Util;

namespace JetBrains.ProjectModel
{
  public interface IProjectItem : IProjectModelElement, IProjectElement
  {
    VirtualFileSystemPath Location { get; }
    IProject GetProject();
  }
}
