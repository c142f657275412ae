// Stand-in for the vendor platform's VirtualSolutionMark: a solution of no solution file, the
// project files of a folder.
using System.Collections.Generic;
using System.Linq;
using JetBrains.Util;

namespace JetBrains.ProjectModel.ProjectsHost.Impl
{
  public sealed class VirtualSolutionMark : ISolutionMark
  {
    public VirtualSolutionMark(VirtualFileSystemPath solutionDirectory, IEnumerable<VirtualFileSystemPath> projectFiles)
    {
      Location = solutionDirectory;
      ProjectFiles = projectFiles.ToList();
    }

    public string Name => Location.Name;
    public VirtualFileSystemPath Location { get; }
    public IReadOnlyList<VirtualFileSystemPath> ProjectFiles { get; }
    public override string ToString() => Location.FullPath;
  }
}
