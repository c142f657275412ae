/*
 * Notifies the client when the solution's .NET SDK has a major version above 8 and the solution
 * contains at least one .NET Core project. The check runs once as a solution load task after the
 * solution model is updated, and again on every toolset change. The last notified version is
 * remembered, so the notification is not repeated for the same SDK.
 */
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.Threading;
using JetBrains.Core;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Tasks;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.Rider.Backend.Env;
using JetBrains.Rider.Model;
using NuGet.Versioning;

namespace JetBrains.Rider.Backend.Features.Diagnostics;

/// <summary>
/// Validates the version of the .NET SDK.
/// Checks that this version is supported.
/// </summary>
[SolutionComponent]
public class RiderSupportedDotNetSdkValidator
{
    private const string CheckTaskName = "RiderSupportedDotNetSdkValidator::Check";
    private const string ShowNotificationTaskName = "RiderSupportedDotNetSdkValidator::ShowNotification";

    private readonly Lifetime myLifetime;
    [NotNull] private readonly IShellLocks myLocks;
    [NotNull] private readonly ISolutionToolset mySolutionToolset;
    [NotNull] private readonly ISolution mySolution;
    /// <summary>
    /// Null until the first notification; it is compared against the current SDK version to
    /// suppress repeats.
    /// </summary>
    [CanBeNull] private NuGetVersion myLastNotifiedSdkVersion;

    public RiderSupportedDotNetSdkValidator(
        Lifetime lifetime,
        [NotNull] IShellLocks locks,
        [NotNull] ISolutionToolset solutionToolset,
        [NotNull] ISolutionLoadTasksScheduler scheduler,
        [NotNull] ISolution solution)
    {
        myLifetime = lifetime;
        myLocks = locks;
        mySolutionToolset = solutionToolset;
        mySolution = solution;

        // This first check waits until the solution is open and its model is updated, so that
        // project enumeration sees the loaded projects.
        scheduler.EnqueueTask(new SolutionLoadTask(CheckTaskName, SolutionLoadTaskKinds.Open | SolutionLoadTaskKinds.AfterSolutionModelUpdated, ShowNotificationIfNeeded));
        solutionToolset.Changed.Advise(lifetime, _ => ShowNotificationIfNeeded());
    }

    [CanBeNull]
    private NuGetVersion GetSdkVersion()
    {
        return mySolutionToolset
            .GetDotNetCoreToolset()
            ?.Sdk
            ?.Version;
    }

    private bool IsDotNetSdkUnsupported()
    {
        var sdkVersion = GetSdkVersion();
        // A version of 9.0.100 counts as unsupported and 8.0.400 does not; a missing toolset or
        // SDK yields null and counts as supported.
        return sdkVersion != null && sdkVersion.Major > 8;
    }

    private bool HasIntegratedProjects()
    {
        // Project enumeration runs under the shell read lock, and the lock is released when the
        // using block ends.
        using (myLocks.UsingReadLock())
        {
            return mySolution.GetAllProjects().Any(p => p.IsDotNetCoreProject());
        }
    }

    private void ShowNotificationIfNeeded()
    {
        var sdkVersion = GetSdkVersion();
        // The cheap version test runs before the project scan. The version is read again here, and
        // its null check guards the ToString call.
        if (IsDotNetSdkUnsupported() && HasIntegratedProjects() && myLastNotifiedSdkVersion != sdkVersion && sdkVersion != null)
        {
            myLastNotifiedSdkVersion = sdkVersion;
            ShowNotification(sdkVersion.ToString("V"));
        }
    }

    /// <summary>
    /// Shows the notification to the user.
    /// </summary>
    /// <param name="version">Notification version to be displayed.</param>
    public void ShowNotification(string version)
    {
        // The protocol call is not made inline but handed to ExecuteOrQueue under the component
        // lifetime, with a fixed task name.
        myLocks.ExecuteOrQueue(myLifetime, ShowNotificationTaskName, () =>
        {
            var args = new RdNotifyAboutUnsupportedNetSdkArgs(version, "https://docs.example/rd-unsupported-netsdk");
            mySolution.GetProtocolSolution().GetDiagnosticsModel().NotifyAboutUnsupportedNetSdk(args);
        });
    }
}
