// Stand-in for the vendor platform's FileContentTrackerSolutionHost: the projects host's file content
// tracker of the open solution. It follows the changes of the files below the solution's folder: a
// project item's file changed on disk reloads its project where a reload policy says so.
using System.Linq;
using JetBrains.Application.FileSystemTracker;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel.ProjectsHost.SolutionHost;
using JetBrains.RdBackend.Common.Features.ProjectModel.Editing;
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
      fileSystemTracker.AdviseDirectoryChanges(lifetime, solution.SolutionDirectory, true, delta =>
      {
        foreach (var change in delta.GetFlattenedDeltas().Where(d => d.ChangeType == FileSystemChangeType.CHANGED && d.Children.Count == 0))
        foreach (var item in solution.FindProjectItemsByLocation(change.NewPath).ToList())
          if (logger.Catch(() => solution.GetComponents<IReloadProjectOnChangePolicy>().ToList().Any(policy => policy.ShouldReload(item))))
            solution.ProjectsHostContainer().GetComponent<ISolutionHost>().ReloadProjectAsync(item.GetProject().GetProjectMark(), $"{change.NewPath.Name} changed");
      });
    }

    protected ISolution Solution { get; }
  }
}
