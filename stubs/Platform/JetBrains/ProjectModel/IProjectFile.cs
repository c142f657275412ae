// Stand-in for the vendor platform's IProjectFile: a file of the solution's project model (a host
// of the IDE's project model).
using JetBrains.Util;

namespace JetBrains.ProjectModel
{
  public interface IProjectFile
  {
    VirtualFileSystemPath Location { get; }
    ISolution GetSolution();
    void MarkReconciledWithExternalVersion();
  }
}
