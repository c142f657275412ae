// Stand-in for the vendor platform's IProjectItem: a project or a file of one, at its location.
using JetBrains.Util;

namespace JetBrains.ProjectModel
{
  public interface IProjectItem : IProjectModelElement, IProjectElement
  {
    VirtualFileSystemPath Location { get; }
  }
}
