// Stand-in for the vendor platform's FileContentTrackerSolutionHost: the projects host's file content
// tracker of the open solution.
using JetBrains.Application.FileSystemTracker;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel.ProjectsHost.SolutionHost;
using JetBrains.Util;

namespace JetBrains.ProjectModel.ProjectsHost.LiveTracking
{
  [ProjectsHostComponent]
  public class FileContentTrackerSolutionHost : FileContentTracker
  {
    public FileContentTrackerSolutionHost(Lifetime lifetime, ILogger logger, ISolution solution, IFileSystemTracker fileSystemTracker,
      IProjectModelMonitor projectModelMonitor) : base(lifetime, logger)
    {
      Solution = solution;
    }

    protected ISolution Solution { get; }
  }
}
