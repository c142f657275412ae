/*
 * Extends the NuGet listener for the protocol frontend: it copies the listener's loaded state to
 * the protocol NuGet host and, when a NuGet operation finishes, asks the frontend to refresh the
 * affected package folders in its virtual file system before the base class updates projects. The
 * refresh is queued on the shell locks under the component lifetime, so it runs later and is
 * dropped once that lifetime ends. Operations that affect no package folders queue nothing.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.Threading;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.NuGet.Configs;
using JetBrains.ProjectModel.NuGet.Operations;
using JetBrains.ProjectModel.NuGet.Packaging;
using JetBrains.ProjectModel.NuGet.PackageManagement;
using JetBrains.ProjectModel.NuGet.ProjectModel;
using JetBrains.ProjectModel.NuGet.ProjectSystems;
using JetBrains.ProjectModel.ProjectsHost.SolutionHost;
using JetBrains.ProjectModel.ProjectsHost.SolutionHost.State;
using JetBrains.ProjectModel.Tasks;
using JetBrains.RdBackend.Common.Features.ProjectModel.NuGet;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.Rider.Model;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.ProjectModel
{
  // This component inherits NuGetListener explicitly to prevent 
  // binding to SolutionComponentWithContractAttribute in NuGetListener's base classes
  [SolutionComponent]
  public class RiderNuGetListener : NuGetListener
  {
    /// <summary>
    /// Bounds the queued file system refresh, which is skipped if the component's lifetime has
    /// ended first.
    /// </summary>
    private readonly Lifetime myLifetime;
    private readonly ILogger myLogger;
    private readonly IShellLocks myShellLocks;
    private readonly FileSystemModel myFileSystemModel;

    public RiderNuGetListener(Lifetime lifetime, ILogger logger, ISolution solution, IShellLocks shellLocks,
      ISolutionLoadTasksScheduler scheduler, ISolutionHostLoadingQueue solutionHostLoadingQueue,
      NuGetOperator nuGetOperator, RiderNuGetMsBuildProjectDataCache nuGetMsBuildProjectDataCache,
      NuGetPackageReferenceTracker packageReferenceTracker,
      RiderNuGetProjectModelOperations nuGetProjectModelOperations, RiderNuGetStartupRestore riderNuGetStartupRestore, NuGetConfigManager configManager,
      NuGetSolutionManager nuGetSolutionManager, ProjectsWithoutDesignTimeBuildHolder projectsWithoutDesignTimeBuildHolder) : base(lifetime, logger, solution,
      shellLocks, scheduler, solutionHostLoadingQueue, nuGetOperator, nuGetMsBuildProjectDataCache,
      packageReferenceTracker, riderNuGetStartupRestore, configManager, nuGetSolutionManager,
      nuGetProjectModelOperations, projectsWithoutDesignTimeBuildHolder)
    {
      myLifetime = lifetime;
      myLogger = logger;
      myShellLocks = shellLocks;
      // Cached once, since every refresh request goes to this protocol file system model.
      myFileSystemModel = solution.GetProtocolSolution().GetFileSystemModel();
      var nuGetHost = solution.GetProtocolSolution().GetNuGetHost();
      // Each change of IsLoaded is copied to the NuGet host's IsLoaded on the protocol.
      IsLoaded.Advise(lifetime, newValue => nuGetHost.IsLoaded.Value = newValue);
    }

    /// <summary>
    /// Converts the folders to full path strings right away, so the queued action works on a
    /// snapshot rather than the passed collection.
    /// </summary>
    private void UpdateVirtualFileSystem(IReadOnlyCollection<VirtualFileSystemPath> packagesFolders)
    {
      // previously handled in VFSNuGetUpdate.updateVirtualFileSystem
      if (packagesFolders.IsEmpty()) return;

      const string title = "Update VirtualFileSystem after NuGet restore";

      var paths = packagesFolders.Select(x => x.FullPath).ToList();
      myShellLocks.Queue(myLifetime, title, () =>
      {
        myLogger.Verbose(title);
        // Start sends the refresh request for all collected paths at once and does not wait for it
        // here.
        myFileSystemModel.RefreshPaths.Start(new RdFsRefreshRequest(paths, true));
      });
    }
    
    /// <summary>
    /// The file system refresh is queued first, and then the base class continues with the project
    /// update.
    /// </summary>
    protected override void OnFinishBeforeUpdateProjects(NuGetOperationAggregatedResult nuGetOperationAggregatedResult)
    {
      UpdateVirtualFileSystem(nuGetOperationAggregatedResult.AffectedPackagesFolders);
      base.OnFinishBeforeUpdateProjects(nuGetOperationAggregatedResult);
    }
  }
}
