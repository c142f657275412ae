// Stand-in for the vendor platform's NuGetProjectModelFilesTracker: the tracker of the files that a
// restore writes for the solution's projects. A plain host piece: no restore output is watched here.
using JetBrains.Application.changes;
using JetBrains.Application.FileSystemTracker;
using JetBrains.Application.Threading;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel.NuGet.Common;
using JetBrains.ProjectModel.NuGet.Common.FileTracking;
using JetBrains.ProjectModel.NuGet.Options;
using JetBrains.ProjectModel.Tasks;
using JetBrains.Util;

namespace JetBrains.ProjectModel.NuGet.FileTracking
{
  public class NuGetProjectModelFilesTracker
  {
    public NuGetProjectModelFilesTracker(ILogger logger, Lifetime lifetime, ISolution solution, IFileSystemTracker fileSystemTracker,
      NuGetFileTrackingRestoreMarkService fileTrackingRestoreMarkService, NuGetOperationsRestoreMarkService operationsRestoreMarkService,
      NuGetRestoreOutputPathResolver restoreOutputPathResolver, ISolutionLoadTasksScheduler scheduler, IShellLocks locks,
      NuGetOptionsProvider nuGetOptionsProvider, ChangeManager changeManager)
    {
    }
  }
}
