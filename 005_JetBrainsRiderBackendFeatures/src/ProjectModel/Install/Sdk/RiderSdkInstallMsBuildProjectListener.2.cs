/*
 * Watches MSBuild project loads for a NETSDK1045 error, which marks an SDK too old for a target
 * framework, and records the highest target framework that hit it.
 * ProcessUnsupportedTargetFrameworks is enqueued once in the constructor as a solution load task.
 * It acts on that state by starting an SDK install for the framework's major.minor channel, unless
 * a detected SDK is already new enough. OnProjectLoaded only collects state into the three fields.
 * myTriedToInstallSdk stops further collection once an install has been scheduled.
 */
using System.Linq;
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.Parts;
using JetBrains.Application.platforms;
using JetBrains.Application.Threading;
using JetBrains.Application.Threading.Tasks;
using JetBrains.Lifetimes;
using JetBrains.Platform.MsBuildHost.ProjectModel;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.ProjectModel.ProjectsHost.MsBuild;
using JetBrains.ProjectModel.Tasks;
using JetBrains.ProjectModel.Update;
using JetBrains.RdBackend.Common.Features.Toolset;
using JetBrains.Rider.Backend.Env;
using JetBrains.Rider.Model;
using JetBrains.Util;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.Rider.Backend.Features.ProjectModel.Install.Sdk
{
  [SolutionInstanceComponent(Instantiation.ContainerAsyncPrimaryThread)]
  public class RiderSdkInstallMsBuildProjectListener : IMsBuildProjectListener
  {
    private readonly Lifetime myLifetime;
    private readonly IShellLocks myLocks;
    private readonly ILogger myLogger;
    private readonly RiderInstallSdkOperation myInstallSdkOperation;
    private readonly RiderSolutionToolset mySolutionToolset;
    private readonly DotNetCoreInstallationsDetector myDotNetCoreInstallationsDetector;

    /// <summary>
    /// The highest target framework seen with the missing-SDK error, or null until one is seen.
    /// </summary>
    private TargetFrameworkId myMaxTargetFrameworkIdToInstall;
    private bool myNeedTryToInstallSdk;
    /// <summary>
    /// Set before the install is scheduled. From then on, OnProjectLoaded ignores projects.
    /// </summary>
    private bool myTriedToInstallSdk;

    public RiderSdkInstallMsBuildProjectListener(
      Lifetime lifetime,
      IShellLocks locks,
      ILogger logger,
      RiderInstallSdkOperation installSdkOperation,
      RiderSolutionToolset solutionToolset,
      DotNetCoreInstallationsDetector dotNetCoreInstallationsDetector,
      ISolutionLoadTasksScheduler scheduler)
    {
      myLifetime = lifetime;
      myLocks = locks;
      myLogger = logger;
      myInstallSdkOperation = installSdkOperation;
      mySolutionToolset = solutionToolset;
      myDotNetCoreInstallationsDetector = dotNetCoreInstallationsDetector;
      // Deferred to a solution load task so the decision is made after projects have reported
      // their errors, not per project.
      scheduler.EnqueueTask(new SolutionLoadTask(GetType(), "Process Install SDK events after solution is loaded",
        SolutionLoadTaskKinds.PrepareForTests, ProcessUnsupportedTargetFrameworks));
    }

    private void ProcessUnsupportedTargetFrameworks()
    {
      if (!myNeedTryToInstallSdk || myMaxTargetFrameworkIdToInstall == null)
      {
        return;
      }
      
      // check detector first (maybe some sdk is installed on disk, but wasn't found by build host 
      // probably because build tool selection)
      var hasMoreSuitableSdk = myDotNetCoreInstallationsDetector.DetectSdkInstallations(InteractionContext.SolutionContext)
        .Prepend(mySolutionToolset.GetDotNetCoreToolset()?.Cli)
        .Distinct()
        .WhereNotNull()
        .SelectMany(cli => cli.Sdks)
        .Any(sdk => sdk.Version.Version >= myMaxTargetFrameworkIdToInstall.Version);
      if (hasMoreSuitableSdk)
      {
        return;
      }

      myTriedToInstallSdk = true;

      // Runs on a background task because StartInstall asserts it is not on the main thread. The
      // wait is bounded by myLifetime.
      myLocks.Tasks.StartNew(myLifetime, Scheduling.Bind,
        () =>
        {
          // Only the channel is sent, for example "6.0" for net6.0. Version, roll-forward and
          // prerelease stay null.
          var channel =
            $"{myMaxTargetFrameworkIdToInstall.Version.Major}.{myMaxTargetFrameworkIdToInstall.Version.Minor}";
          myInstallSdkOperation.StartInstall(new RdInstallModel(null, channel, null, null)).Wait(myLifetime);
        });
    }

    public void OnProjectLoaded(IProjectMark projectMark, IProjectDescriptor projectDescriptor,
      MsBuildProject msBuildProject)
    {
      if (myTriedToInstallSdk)
      {
        return;
      }

      // Matches a target error from a task named NETSdkError, compared case-insensitively, with
      // code NETSDK1045, in any project part. A null project counts as having no error.
      var hasSdkMissingError = msBuildProject != null && msBuildProject.Parts.Any(part =>
        part.TargetErrors.Any(targetError =>
          string.Equals(targetError.TaskName, "NETSdkError", System.StringComparison.OrdinalIgnoreCase) &&
          targetError.Code == "NETSDK1045"));

      if (hasSdkMissingError)
      {
        // Takes the project's highest framework even if only a lower one failed.
        var targetFrameworkIdWithSdkMissingError = msBuildProject.TargetFrameworkIds.Max();

        // Keeps the highest framework across projects. Example: net5.0 then net6.0 errors leave
        // net6.0.
        if (myMaxTargetFrameworkIdToInstall == null ||
            targetFrameworkIdWithSdkMissingError.CompareTo(myMaxTargetFrameworkIdToInstall) > 0)
        {
          // Needed to allow multiple net5/net6 projects get satisfied. 
          myMaxTargetFrameworkIdToInstall = targetFrameworkIdWithSdkMissingError;
        }

        myLogger.Verbose($"Project {projectMark.Name} loaded with unsupported sdk. Max target frameworkId: {targetFrameworkIdWithSdkMissingError}");
        myNeedTryToInstallSdk = true;
      }
    }
  }

  [ZoneMarker]
  public class ZoneMarker : IRequire<IRiderFeatureZone>
  {
  }
}
