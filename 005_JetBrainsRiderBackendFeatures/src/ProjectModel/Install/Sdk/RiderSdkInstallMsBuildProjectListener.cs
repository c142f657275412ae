/*
 * Watches MSBuild project loads for the SDK error NETSDK1045 and remembers the highest target
 * framework among the failing projects. When the solution has finished loading, a queued task
 * checks whether any detected SDK, or the CLI of the current toolset, has a version at least that
 * high; if none does, it starts an install of the matching major.minor SDK on a background task.
 * The three state fields are shared between the load callback and that post-load task. Once an
 * install has been started, later project loads are ignored.
 */
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.platforms;
using JetBrains.Application.Threading;
using JetBrains.Application.Threading.Tasks;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.ProjectModel.ProjectsHost.MsBuild;
using JetBrains.ProjectModel.Tasks;
using JetBrains.ProjectModel.Update;
using JetBrains.Platform.MsBuildHost.ProjectModel;
using JetBrains.RdBackend.Common.Features.Toolset;
using JetBrains.Util;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.Rider.Backend.Features.ProjectModel.Install.Sdk
{
    [SolutionInstanceComponent(Instantiation.DemandAnyThreadSafe)]
    public class RiderSdkInstallMsBuildProjectListener : IMsBuildProjectListener
    {
        private readonly Lifetime myLifetime;
        private readonly IShellLocks myLocks;
        private readonly ILogger myLogger;
        private readonly RiderInstallSdkOperation myInstallSdkOperation;
        private readonly RiderSolutionToolset mySolutionToolset;
        private readonly DotNetCoreInstallationsDetector myDotNetCoreInstallationsDetector;
        /// <summary>
        /// Highest target framework seen with NETSDK1045, or null while no project has reported it.
        /// </summary>
        private TargetFrameworkId myMaxTargetFrameworkIdToInstall;
        private bool myNeedTryToInstallSdk;
        private bool myTriedToInstallSdk;

        public RiderSdkInstallMsBuildProjectListener(Lifetime lifetime, IShellLocks locks, ILogger logger,
            RiderInstallSdkOperation installSdkOperation, RiderSolutionToolset solutionToolset,
            DotNetCoreInstallationsDetector dotNetCoreInstallationsDetector,
            ISolutionLoadTasksScheduler scheduler)
        {
            myLifetime = lifetime;
            myLocks = locks;
            myLogger = logger;
            myInstallSdkOperation = installSdkOperation;
            mySolutionToolset = solutionToolset;
            myDotNetCoreInstallationsDetector = dotNetCoreInstallationsDetector;

            scheduler.EnqueueTask(new SolutionLoadTask(GetType(), "Process Install SDK events after solution is loaded",
                SolutionLoadTaskKinds.Done, ProcessUnsupportedTargetFrameworks));
        }

        private void ProcessUnsupportedTargetFrameworks()
        {
            // Nothing is done unless at least one project reported the error during loading.
            if (!myNeedTryToInstallSdk || myMaxTargetFrameworkIdToInstall == null)
                return;

            // Prepend puts the toolset's CLI first, Distinct drops it if the detector found it
            // too, and WhereNotNull drops it when there is no toolset. For example, SDK 8.0.100
            // satisfies a target version of 8.0 because 8.0.100 >= 8.0.
            var hasSdk = myDotNetCoreInstallationsDetector
                .DetectSdkInstallations(InteractionContext.SolutionContext)
                .Prepend(mySolutionToolset.GetDotNetCoreToolset()?.Cli)
                .Distinct()
                .WhereNotNull()
                .SelectMany(cli => cli.Sdks)
                .Any(sdk => sdk.Version.Version >= myMaxTargetFrameworkIdToInstall.Version);

            if (hasSdk) return;

            // The flag is set before the install task starts, so any project loaded after this
            // point returns early in OnProjectLoaded.
            myTriedToInstallSdk = true;
            myLocks.Tasks.StartNew(myLifetime, Scheduling.FIFO, () =>
            {
                // Only major and minor are requested, so a target version of 8.0 asks for "8.0".
                var sdkVersion =
                    $"{myMaxTargetFrameworkIdToInstall.Version.Major}.{myMaxTargetFrameworkIdToInstall.Version.Minor}";

                var model = new JetBrains.Rider.Model.RdInstallModel(null, sdkVersion, null, null);
                // Blocks the background task on the install operation under the component
                // lifetime.
                myInstallSdkOperation.StartInstall(model).Wait(myLifetime);
            });
        }

        public void OnProjectLoaded(IProjectMark projectMark, IProjectDescriptor projectDescriptor, MsBuildProject msBuildProject)
        {
            if (myTriedToInstallSdk)
                return;

            // Only a target error from the NETSdkError task, with its name compared
            // case-insensitively, and with code NETSDK1045 counts; a null project fails the
            // comparison to true and is skipped.
            if (msBuildProject?.Parts.Any(part =>
                    part.TargetErrors.Any(targetError =>
                        string.Equals(targetError.TaskName, "NETSdkError", System.StringComparison.OrdinalIgnoreCase)
                        && targetError.Code == "NETSDK1045")) == true)
            {
                // Max uses the ordering of the target framework ids, the same one CompareTo uses
                // below to keep the highest across all projects.
                var maxTargetFrameworkId = msBuildProject.TargetFrameworkIds.Max();
                if (myMaxTargetFrameworkIdToInstall == null ||
                    maxTargetFrameworkId.CompareTo(myMaxTargetFrameworkIdToInstall) > 0)
                {
                    myMaxTargetFrameworkIdToInstall = maxTargetFrameworkId;
                }

                myLogger.Verbose($"Project {projectMark.Name} loaded with unsupported sdk. Max target frameworkId: {maxTargetFrameworkId}");

                myNeedTryToInstallSdk = true;
            }
        }
    }
}
