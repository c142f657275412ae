// Stand-in for the vendor platform's VirtualSolutionMark: a solution without a solution file: a folder
// and the project files it holds.
using System.Collections.Generic;
using System.Linq;
using JetBrains.Util;

namespace JetBrains.ProjectModel.ProjectsHost.Impl
{
  public sealed class VirtualSolutionMark : SolutionMark
  {
    private readonly List<VirtualFileSystemPath> myProjectFiles;

    public VirtualSolutionMark(VirtualFileSystemPath solutionDirectory, IEnumerable<VirtualFileSystemPath> projectFiles) : base(solutionDirectory, null)
    {
      myProjectFiles = projectFiles.ToList();
    }

    public override VirtualFileSystemPath Directory => Location;
    public override IReadOnlyCollection<VirtualFileSystemPath> GetProjectLocations() => myProjectFiles;

    /// <summary>The project files of the folder.</summary>
    public IReadOnlyList<VirtualFileSystemPath> ProjectFiles => myProjectFiles;
  }
}
