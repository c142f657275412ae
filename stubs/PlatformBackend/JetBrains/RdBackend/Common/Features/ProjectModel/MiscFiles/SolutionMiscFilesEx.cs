// Stand-in for the vendor platform's helper that gives a solution's miscellaneous files.
using JetBrains.ProjectModel;

namespace JetBrains.RdBackend.Common.Features.ProjectModel.MiscFiles
{
  public static class SolutionMiscFilesEx
  {
    public static SolutionMiscFiles SolutionMiscFiles(this ISolution solution) => new SolutionMiscFiles(solution);
  }
}
