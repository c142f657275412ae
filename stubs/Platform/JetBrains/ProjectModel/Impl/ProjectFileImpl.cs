// Stand-in for the vendor platform's project file: a file at a location of the solution.
using JetBrains.Util;

namespace JetBrains.ProjectModel.Impl
{
  public sealed class ProjectFileImpl : IProjectFile
  {
    private readonly ISolution mySolution;

    public ProjectFileImpl(ISolution solution, VirtualFileSystemPath location)
    {
      mySolution = solution;
      Location = location;
    }

    public VirtualFileSystemPath Location { get; }

    /// <summary>Whether the file's content is known to agree with its file on disk.</summary>
    public bool IsReconciledWithExternalVersion { get; private set; }

    public ISolution GetSolution() => mySolution;
    public void MarkReconciledWithExternalVersion() => IsReconciledWithExternalVersion = true;
    public override string ToString() => Location.FullPath;
  }
}
