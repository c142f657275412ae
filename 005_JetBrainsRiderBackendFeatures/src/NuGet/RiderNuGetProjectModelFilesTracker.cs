/*
 * Registers the NuGet project model files tracker as a solution component in Rider without
 * changing its behavior. All tracking, restore marking and scheduling is done by the base class.
 */
using JetBrains.Application.FileSystemTracker;
using JetBrains.Application.Threading;
using JetBrains.Application.changes;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.NuGet.Common;
using JetBrains.ProjectModel.NuGet.Common.FileTracking;
using JetBrains.ProjectModel.NuGet.FileTracking;
using JetBrains.ProjectModel.NuGet.Options;
using JetBrains.ProjectModel.Tasks;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.NuGet
{
  [SolutionComponent]
  public class RiderNuGetProjectModelFilesTracker : NuGetProjectModelFilesTracker
  {
    /// <summary>
    /// Every dependency is forwarded unchanged and in the same order to the base constructor;
    /// adding or reordering a parameter here must match the base signature.
    /// </summary>
    public RiderNuGetProjectModelFilesTracker(ILogger logger, Lifetime lifetime, ISolution solution,
      IFileSystemTracker fileSystemTracker, NuGetFileTrackingRestoreMarkService fileTrackingRestoreMarkService,
      NuGetOperationsRestoreMarkService operationsRestoreMarkService,
      NuGetRestoreOutputPathResolver restoreOutputPathResolver, ISolutionLoadTasksScheduler scheduler,
      IShellLocks locks, NuGetOptionsProvider nuGetOptionsProvider, ChangeManager changeManager) : base(logger,
      lifetime, solution, fileSystemTracker, fileTrackingRestoreMarkService, operationsRestoreMarkService,
      restoreOutputPathResolver, scheduler, locks, nuGetOptionsProvider, changeManager)
    {
    }
  }
}
