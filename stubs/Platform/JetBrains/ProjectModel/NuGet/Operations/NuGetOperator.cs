<<<<<<< HEAD
// Stand-in for the vendor platform's NuGetOperator, which runs the solution's package operations
// one at a time and tells when each has finished. Custom operations run for real; installing,
// updating and removing packages needs NuGet's package-management engine, which no registry serves,
// so those refuse.
using System;
using System.Threading.Tasks;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
=======
// Stand-in for the vendor platform's NuGetOperator: runs the NuGet operations of the solution one at a
// time, with the SDK's `dotnet` (restore, add and remove package; after a removal the post-uninstall
// operations run with the packages each project had before it); the reason of an operation is logged, and
// its reporter is current while it runs (cancelling it stops the operations that wait).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Collections.Viewable;
using JetBrains.ProjectModel.NuGet.Searching;
using JetBrains.Util;
>>>>>>> task-005d
using NuGet.PackageManagement;
using NuGet.Packaging.Core;

namespace JetBrains.ProjectModel.NuGet.Operations
{
  [SolutionComponent]
  public class NuGetOperator
  {
<<<<<<< HEAD
    private readonly Lifetime myLifetime;
    private readonly Signal<NuGetOperationAggregatedResult> myFinished = new Signal<NuGetOperationAggregatedResult>();

    public NuGetOperator(Lifetime lifetime)
    {
      myLifetime = lifetime;
    }

    public ISource<NuGetOperationAggregatedResult> Finished => myFinished;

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

    public Task<NuGetOperationAggregatedResult> InstallLatestAsync(IProject project, string packageId, ResolutionContext resolutionContext, NuGetFeedContext feedContext) =>
      throw NoEngine($"install {packageId}");

    public Task<NuGetOperationAggregatedResult> InstallAsync(IProject project, PackageIdentity package, ResolutionContext resolutionContext, NuGetFeedContext feedContext) =>
      throw NoEngine($"install {package}");

    public Task<NuGetOperationAggregatedResult> UpdateAllInProjectAsync(IProject project, ResolutionContext resolutionContext, NuGetFeedContext feedContext) =>
      throw NoEngine("update the packages");

    public Task<NuGetOperationAggregatedResult> UninstallAsync(IProject project, string packageId, UninstallationContext uninstallationContext) =>
      throw NoEngine($"uninstall {packageId}");

    internal static NotSupportedException NoEngine(string what) =>
      new NotSupportedException($"Cannot {what}: NuGet's package-management engine is not part of this build.");
=======
    private readonly ISolution mySolution;
    private readonly ILogger myLogger;
    private readonly SemaphoreSlim myQueue = new SemaphoreSlim(1);

    private readonly IEnumerable<INuGetPostUninstallOperation> myPostUninstallOperations;
    private readonly JetBrains.ProjectModel.NuGet.Packaging.NuGetPackageReferenceTracker myTracker;

    public NuGetOperator(ISolution solution, ILogger logger, IEnumerable<INuGetPostUninstallOperation> postUninstallOperations,
      JetBrains.ProjectModel.NuGet.Packaging.NuGetPackageReferenceTracker tracker)
    {
      mySolution = solution;
      myLogger = logger;
      myPostUninstallOperations = postUninstallOperations;
      myTracker = tracker;
    }

    /// <summary>The reporter of the running operation, null while none runs.</summary>
    public JetBrains.DataFlow.IProperty<NuGetOperationReporter> CurrentReporter { get; } = new JetBrains.DataFlow.Property<NuGetOperationReporter>("NuGetOperator.CurrentReporter");

    private CancellationTokenSource myCancellation = new CancellationTokenSource();

    /// <summary>Fires with each project whose packages an operation changed or restored.</summary>
    public ISignal<IProject> ProjectChanged { get; } = new Signal<IProject>();

    /// <summary>Restores the packages of every project of the solution.</summary>
    public Task RestoreAsync(NuGetNotificationMode notificationMode, NuGetRestoreStrategy strategy, string reason) =>
      RunAsync(reason, () =>
      {
        foreach (var project in mySolution.GetAllProjects().ToList())
          Dotnet(project, "restore", project.ProjectFileLocation.FullPath);
      });

    /// <summary>Adds a reference to the package's version to the project, and restores it.</summary>
    public Task InstallAsync(IProject project, PackageIdentity identity, ResolutionContext resolutionContext, NuGetFeedContext feedContext) =>
      RunAsync($"Install {identity} into {project.Name}", () =>
        Dotnet(project, new[] { "add", project.ProjectFileLocation.FullPath, "package", identity.Id, "--version", identity.Version.ToNormalizedString() }.Concat(Sources(feedContext)).ToArray()));

    /// <summary>Adds a reference to the newest version of the package (a prerelease where the context allows) to the project.</summary>
    public Task InstallLatestAsync(IProject project, string packageId, ResolutionContext resolutionContext, NuGetFeedContext feedContext) =>
      RunAsync($"Install {packageId} into {project.Name}", () =>
        Dotnet(project, new[] { "add", project.ProjectFileLocation.FullPath, "package", packageId }
          .Concat(resolutionContext.IncludePrerelease ? new[] { "--prerelease" } : Array.Empty<string>()).Concat(Sources(feedContext)).ToArray()));

    /// <summary>Removes the project's reference to the package, then runs the post-uninstall operations.</summary>
    public Task UninstallAsync(IProject project, string packageId) =>
      RunAsync($"Uninstall {packageId} from {project.Name}", () =>
      {
        var before = mySolution.GetAllProjects().ToDictionary(p => p, p => myTracker.GetInstalledPackages(p).Select(r => r.PackageIdentity.Id).Distinct().ToArray());
        Dotnet(project, "remove", project.ProjectFileLocation.FullPath, "package", packageId);
        foreach (var operation in myPostUninstallOperations)
          operation.Run(project, packageId, before).Wait();
      });

    private static string[] Sources(NuGetFeedContext feedContext) => feedContext.Sources.SelectMany(source => new[] { "--source", source.Source }).ToArray();

    private async Task RunAsync(string reason, Action operation)
    {
      await myQueue.WaitAsync(myCancellation.Token);
      var cancellation = myCancellation;
      try
      {
        myLogger.Info($"NuGet operation: {reason}");
        CurrentReporter.Value = new NuGetOperationReporter(reason, "NuGet", reason, () => Interlocked.Exchange(ref myCancellation, new CancellationTokenSource()).Cancel());
        await Task.Run(operation, cancellation.Token);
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
      var errors = process.StandardError.ReadToEndAsync();
      var output = process.StandardOutput.ReadToEnd();
      process.WaitForExit();
      if (process.ExitCode != 0)
        throw new InvalidOperationException($"dotnet {string.Join(" ", arguments)} failed: {output}{errors.Result}".Trim());
      ProjectChanged.Fire(project);
    }
>>>>>>> task-005d
  }
}
