// Stand-in for the vendor platform's ISolutionMark: the solution as its structure names it (its
// folder or solution file).
using JetBrains.Util;

namespace JetBrains.ProjectModel.ProjectsHost
{
  public interface ISolutionMark
  {
    string Name { get; }
    VirtualFileSystemPath Location { get; }
  }
}
