// Stand-in for the vendor platform's IProjectSearchDescriptor: what finds a project again (its
// project file) without holding the project.
using JetBrains.Util;

namespace JetBrains.ProjectModel.Search
{
  public interface IProjectSearchDescriptor
  {
    VirtualFileSystemPath ProjectFileLocation { get; }
  }
}
