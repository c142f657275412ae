// Stand-in for the vendor platform's NuGetOperator, which runs the solution's package operations
// one at a time and tells when each has finished. Custom operations run for real; restore, install,
// update and uninstall run with the SDK's `dotnet` (restore, add and remove package; updating all
// packages of a project adds each package it references anew, at the newest version of the sources;
// the project whose file the SDK changed is reloaded, as the platform reloads a project whose file
// changed; after a removal the post-uninstall operations run with the packages each project had
// before it); the SDK's processes end with the solution. The reason of an operation is logged, and
// its reporter is current while it runs (cancelling it stops the operations that wait); after each,
// the assets files that were read may have changed. A custom action waits for the operations before it.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel.ProjectsHost.SolutionHost;
using JetBrains.Util;
using NuGet.PackageManagement;
using NuGet.Packaging.Core;

namespace JetBrains.ProjectModel.NuGet.Operations
{
  [SolutionComponent]
  public class NuGetOperator
  {
    private readonly Lifetime myLifetime;
    private readonly ISolution mySolution;
    private readonly ILogger myLogger;
    private readonly SemaphoreSlim myQueue = new SemaphoreSlim(1);
    private readonly Signal<NuGetOperationAggregatedResult> myFinished = new Signal<NuGetOperationAggregatedResult>();
    private readonly IEnumerable<INuGetPostUninstallOperation> myPostUninstallOperations;
    private readonly Packaging.NuGetPackageReferenceTracker myTracker;
    private readonly ProjectModel.NuGetLockFileTracker myLockFileTracker;
    private CancellationTokenSource myCancellation = new CancellationTokenSource();

    public NuGetOperator(Lifetime lifetime, ISolution solution, ILogger logger, IEnumerable<INuGetPostUninstallOperation> postUninstallOperations,
      Packaging.NuGetPackageReferenceTracker tracker, ProjectModel.NuGetLockFileTracker lockFileTracker)
    {
      myLockFileTracker = lockFileTracker;
      myLifetime = lifetime;
      mySolution = solution;
      myLogger = logger;
      myPostUninstallOperations = postUninstallOperations;
      myTracker = tracker;
    }

    public ISource<NuGetOperationAggregatedResult> Finished => myFinished;

    /// <summary>The reporter of the running operation, null while none runs.</summary>
    public JetBrains.DataFlow.IProperty<NuGetOperationReporter> CurrentReporter { get; } = new JetBrains.DataFlow.Property<NuGetOperationReporter>("NuGetOperator.CurrentReporter");

    /// <summary>Fires with each project whose packages an operation changed or restored.</summary>
    public ISignal<IProject> ProjectChanged { get; } = new Signal<IProject>();

    public async Task<NuGetOperationAggregatedResult> RunCustomOperation(NuGetOperationLevel level, string name,
      NuGetNotificationContext context, Func<NuGetOperationReporter, Task<NuGetOperationAggregatedResult>> operation)
    {
      var definition = myLifetime.CreateNested();
      try
      {
        var result = await operation(new NuGetOperationReporter(definition.Lifetime));
        myFinished.Fire(result);
        return result;
      }
      finally
      {
        definition.Terminate();
      }
    }

    /// <summary>Restores the packages of every project of the solution.</summary>
    public Task<NuGetOperationAggregatedResult> RestoreAsync(NuGetNotificationMode notificationMode, NuGetRestoreStrategy strategy, string reason) =>
      RunAsync(reason, () =>
      {
        foreach (var project in mySolution.GetAllProjects().ToList())
          Dotnet(project, "restore", project.ProjectFileLocation.FullPath);
      });

    /// <summary>Adds a reference to the package's version to the project, and restores it.</summary>
    public Task<NuGetOperationAggregatedResult> InstallAsync(IProject project, PackageIdentity package, ResolutionContext resolutionContext, NuGetFeedContext feedContext) =>
      RunAsync($"Install {package} into {project.Name}", () =>
        ChangeProject(project, new[] { "add", project.ProjectFileLocation.FullPath, "package", package.Id, "--version", package.Version.ToNormalizedString() }.Concat(Sources(feedContext)).ToArray()));

    /// <summary>Adds a reference to the newest version of the package (a prerelease where the context allows) to the project.</summary>
    public Task<NuGetOperationAggregatedResult> InstallLatestAsync(IProject project, string packageId, ResolutionContext resolutionContext, NuGetFeedContext feedContext) =>
      RunAsync($"Install {packageId} into {project.Name}", () => AddLatest(project, packageId, resolutionContext, feedContext));

    /// <summary>Brings each package that the project references to its newest version in the sources (a prerelease where the context allows).</summary>
    public Task<NuGetOperationAggregatedResult> UpdateAllInProjectAsync(IProject project, ResolutionContext resolutionContext, NuGetFeedContext feedContext) =>
      RunAsync($"Update the packages of {project.Name}", () =>
      {
        foreach (var packageId in myTracker.GetInstalledPackages(project).Select(r => r.PackageIdentity.Id).Distinct(StringComparer.OrdinalIgnoreCase).ToList())
          AddLatest(project, packageId, resolutionContext, feedContext);
      });

    /// <summary>Removes the project's reference to the package, then runs the post-uninstall operations.</summary>
    public Task<NuGetOperationAggregatedResult> UninstallAsync(IProject project, string packageId, UninstallationContext uninstallationContext = null) =>
      RunAsync($"Uninstall {packageId} from {project.Name}", () =>
      {
        var before = mySolution.GetAllProjects().ToDictionary(p => p, p => myTracker.GetInstalledPackages(p).Select(r => r.PackageIdentity.Id).Distinct().ToArray());
        ChangeProject(project, "remove", project.ProjectFileLocation.FullPath, "package", packageId);
        foreach (var operation in myPostUninstallOperations)
          operation.Run(project, packageId, before).Wait();
      });

    public void EnqueueCustom(Action action) => _ = RunAsync("Custom action", action);

    internal static NotSupportedException NoEngine(string what) =>
      new NotSupportedException($"Cannot {what}: NuGet's package-management engine is not part of this build.");

    private void AddLatest(IProject project, string packageId, ResolutionContext resolutionContext, NuGetFeedContext feedContext) =>
      ChangeProject(project, new[] { "add", project.ProjectFileLocation.FullPath, "package", packageId }
        .Concat(resolutionContext.IncludePrerelease ? new[] { "--prerelease" } : Array.Empty<string>()).Concat(Sources(feedContext)).ToArray());

    // The SDK's `add package` takes one source option: several sources go in it separated by semicolons.
    private static string[] Sources(NuGetFeedContext feedContext) =>
      feedContext.PrimaryFeeds.Concat(feedContext.SecondaryFeeds).Select(feed => feed.Url).Distinct().ToArray() is { Length: > 0 } urls
        ? new[] { "--source", string.Join(";", urls) } : Array.Empty<string>();

    // The SDK changes the project's file: the project is read anew before the operation ends.
    private void ChangeProject(IProject project, params string[] arguments)
    {
      Dotnet(project, arguments);
      mySolution.ProjectsHostContainer().GetComponent<ISolutionHost>().ReloadProjectAsync(project.GetProjectMark(), "Project file changed by the SDK").Wait();
    }

    private async Task<NuGetOperationAggregatedResult> RunAsync(string reason, Action operation)
    {
      await myQueue.WaitAsync(myCancellation.Token);
      var cancellation = myCancellation;
      try
      {
        myLogger.Info($"NuGet operation: {reason}");
        CurrentReporter.Value = new NuGetOperationReporter(reason, "NuGet", reason, () => Interlocked.Exchange(ref myCancellation, new CancellationTokenSource()).Cancel());
        await Task.Run(operation, cancellation.Token);
        myLockFileTracker.Invalidated.Fire();
        var result = new NuGetOperationAggregatedResult(NuGetNotificationContext.NotSpecified);
        myFinished.Fire(result);
        return result;
      }
      finally
      {
        CurrentReporter.Value = null;
        myQueue.Release();
      }
    }

    private void Dotnet(IProject project, params string[] arguments)
    {
      var start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false };
      foreach (var argument in arguments) start.ArgumentList.Add(argument);
      start.Environment["DOTNET_CLI_TELEMETRY_OPTOUT"] = "1";
      using var process = Process.Start(start)!;
      // A process still running when the solution closes (a restore on startup at shutdown) ends with it, with what it started.
      using var running = myLifetime.CreateNested();
      running.Lifetime.OnTermination(() => { if (!process.HasExited) process.Kill(true); });
      var errors = process.StandardError.ReadToEndAsync();
      var output = process.StandardOutput.ReadToEnd();
      process.WaitForExit();
      if (process.ExitCode != 0)
        throw new InvalidOperationException($"dotnet {string.Join(" ", arguments)} failed: {output}{errors.Result}".Trim());
      ProjectChanged.Fire(project);
    }
  }
}
