// Stand-in for the vendor platform's SolutionMiscFiles: the project files of locations that belong to
// no project of the solution (miscellaneous files).
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Impl;
using JetBrains.Util;

namespace JetBrains.RdBackend.Common.Features.ProjectModel.MiscFiles
{
  public class SolutionMiscFiles
  {
    private readonly ISolution mySolution;

    public SolutionMiscFiles(ISolution solution) => mySolution = solution;

    /// <summary>The miscellaneous file of the location, made the first time.</summary>
    public IProjectFile CreateMiscFile(VirtualFileSystemPath location) => ((SolutionElement)mySolution).GetOrCreateMiscFile(location, out _);
  }
}
