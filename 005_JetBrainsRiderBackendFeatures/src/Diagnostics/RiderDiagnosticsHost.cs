/*
 * Builds a plain-text diagnostics report and answers a .NET runtime check for the protocol
 * diagnostics model. It also runs a periodic forced collection with a memory log, and streams
 * process memory statistics while a client-side indicator is enabled. RiderDiagnosticsHost binds
 * two handlers to the diagnostics model in its constructor. The report handler appends sections in
 * a fixed order: projects read under the read lock, then toolset, memory, product, packages,
 * certificates and enabled providers. RiderMemoryUsageIndicator.GetState is the shared snapshot
 * source for the report, the collector's log and the indicator loop. Only the indicator loop adds
 * per-connection byte counts.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.BuildScript.Application;
using JetBrains.Application.BuildScript.Compile;
using JetBrains.Application.I18n;
using JetBrains.Application.Install.Discovery;
using JetBrains.Application.Platform;
using JetBrains.Application.platforms;
using JetBrains.Application.Threading;
using JetBrains.Application.UI.Components;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.BuildTools;
using JetBrains.ProjectModel.NuGet.PackageManagement;
using JetBrains.ProjectModel.NuGet.Packaging;
using JetBrains.Rd.Base;
using JetBrains.Rd.Tasks;
using JetBrains.RdBackend.Common.Features.Toolset;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.MelbeTra.Features.SolBuilderDuo.ConsoleRunner;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Rider.Backend.Features.Network;
using JetBrains.Rider.Model;
using JetBrains.Util;
using JetBrains.Util.Dotnet.TargetFrameworkIds;
using JetBrains.Util.Logging;
using NuGet.Versioning;

namespace JetBrains.Rider.Backend.Features.Diagnostics
{
  /// <summary>
  /// Does its work through the two protocol handlers registered in the constructor; the fields only
  /// hold injected services for those handlers.
  /// </summary>
  [SolutionComponent]
  public class RiderDiagnosticsHost
  {
    /// <summary>
    /// Printed by each Present helper when its argument is null, so a missing tool still yields a
    /// visible value on its report line.
    /// </summary>
    private const string None = "<NONE>";

    private readonly IShellLocks myLocks;
    private readonly RiderSolutionToolset mySolutionToolset;
    private readonly ISolution mySolution;
    private readonly NuGetSolutionManager myNuGetSolutionManager;
    /// <summary>
    /// May be null, as the constructor parameter is marked CanBeNull; the report then skips the
    /// per-project NuGet package block instead of failing.
    /// </summary>
    private readonly NuGetPackageReferenceTracker myPackageReferenceTracker;
    private readonly RiderCertificateManagerHost myCertificateManagerHost;
    private readonly IApplicationHost myApplicationHost;
    private readonly IUIApplication myApplication;
    private readonly SubProducts mySubProducts;
    private readonly IReadOnlyList<IRiderDiagnosticProvider> myDiagnosticProviders;
    private readonly IEnumerable<SubplatformOriginalRevision> mySubplatformOriginalRevisions;
    private readonly IEnumerable<ApplicationPackageArtifact> myApplicationPackageArtifacts;

    public RiderDiagnosticsHost(
      IShellLocks locks,
      SolutionModel solutionModel,
      RiderSolutionToolset solutionToolset,
      ISolution solution,
      NuGetSolutionManager nuGetSolutionManager,
      [CanBeNull] NuGetPackageReferenceTracker packageReferenceTracker,
      RiderCertificateManagerHost certificateManagerHost,
      IApplicationHost applicationHost,
      IUIApplication application,
      SubProducts subProducts,
      IEnumerable<IRiderDiagnosticProvider> diagnosticProviders,
      IEnumerable<SubplatformOriginalRevision> subplatformOriginalRevisions,
      IEnumerable<ApplicationPackageArtifact> applicationPackageArtifacts)
    {
      myLocks = locks;
      mySolutionToolset = solutionToolset;
      mySolution = solution;
      myNuGetSolutionManager = nuGetSolutionManager;
      myPackageReferenceTracker = packageReferenceTracker;
      myCertificateManagerHost = certificateManagerHost;
      myApplicationHost = applicationHost;
      myApplication = application;
      mySubProducts = subProducts;
      // Materialized once, so every report walks the providers in the same order they were
      // enumerated here.
      myDiagnosticProviders = diagnosticProviders.ToIReadOnlyList();
      mySubplatformOriginalRevisions = subplatformOriginalRevisions;
      myApplicationPackageArtifacts = applicationPackageArtifacts;

      // Both handlers attach to the current solution's diagnostics model and ignore their Unit
      // argument.
      var model = solutionModel.GetCurrentSolution().GetDiagnosticsModel();
      model.GetGeneralInfo.Set(GetGeneralInfoHandler);
      model.CanRunRiderOnMachineWideNetCore.Set(CanRunRiderOnMachineWideNetCore);
    }

    /// <summary>
    /// Builds the whole report as one string. Each section starts with an AppendHeader line and
    /// sections are separated by blank lines; provider sections come last and only for providers
    /// enabled at call time.
    /// </summary>
    private string GetGeneralInfoHandler(Unit arg)
    {
      var builder = new StringBuilder();

      void AppendHeader(string title)
      {
        builder.AppendLine($"==== {title} ====");
      }

      AppendHeader("Project/NuGet Model");
      // Only the project/package walk runs under the read lock; the lock is released before the
      // toolset and memory queries, which therefore are not read in the same locked snapshot.
      using (myLocks.UsingReadLock())
      {
        // Projects failing IsValidNuGetProject are left out entirely, including their project
        // references.
        var nugetProjects = mySolution.GetAllProjects().Where(NuGetSolutionManager.IsValidNuGetProject);
        foreach (var project in nugetProjects)
        {
          var nugetProject = myNuGetSolutionManager.GetNuGetProject(project);
          // The type name minus its prefix is the label, e.g. a hypothetical RiderNuGetFooProject
          // prints as FooProject; a project with no NuGet project object prints NA.
          var nugetPrefix = nugetProject == null ? "NA" : nugetProject.GetType().Name.Replace("RiderNuGet", "");
          var tfms = string.Join(";", project.TargetFrameworkIds.Select(tfm => tfm.GetShortFolderName()));
          builder.AppendLine($"{project.Name} ({nugetPrefix}) [{tfms}]");

          // References are gathered over all target frameworks, so a reference present for only
          // one framework is still listed.
          var prRefs = GetReferencedProjects(project);
          builder.AppendLine($"  Project References ({prRefs.Count})");
          foreach (var pr in prRefs)
          {
            builder.AppendLine($"  @ {pr.Name}");
          }

          if (myPackageReferenceTracker != null)
          {
            var nuGetPackages = myPackageReferenceTracker.GetInstalledPackages(project).Select(r => r.PackageIdentity).ToList();
            builder.AppendLine($"  NuGet Packages ({nuGetPackages.Count})");
            foreach (var package in nuGetPackages)
            {
              builder.AppendLine($"  * {package.Id} v{package.Version}");
            }
          }
        }
      }

      builder.AppendLine();
      AppendHeader("Toolset");
      builder.AppendLine($"BuildTool: {Present(mySolutionToolset.GetBuildTool())}");
      builder.AppendLine($"MonoRuntime: {Present(mySolutionToolset.GetMonoRuntime())}");
      var toolset = mySolutionToolset.GetDotNetCoreToolset();
      builder.AppendLine($".NET Core SDK CLI: {Present(toolset?.Cli)}");
      builder.AppendLine($".NET Core SDK: {PresentSdk(toolset)}");
      builder.AppendLine($".NET Core Runtimes: ");
      builder.AppendLine(PresentRuntimes(toolset));

      builder.AppendLine();
      AppendHeader("IDE/Backend");
      var memoryUsageState = RiderMemoryUsageIndicator.GetState();
      // Integer division truncates to whole megabytes, e.g. 3,000,000 bytes / 1024 = 2929, / 1024
      // = 2 MB.
      var workingSetMb = memoryUsageState.WorkingSet / 1024 / 1024;
      var privateMemoryMb = memoryUsageState.PrivateMemorySize / 1024 / 1024;
      var managedMemoryMb = memoryUsageState.AllocatedManagedMemory / 1024 / 1024;
      if (PlatformUtil.IsRunningOnCore)
      {
        builder.AppendLine($".NET Core: {Environment.Version}");
      }
      builder.AppendLine($"WorkingSet/PrivateMem/ManagedMem: {workingSetMb}/{privateMemoryMb}/{managedMemoryMb} MB");
      // CollectionCount has MaxGeneration + 1 entries, so the labels match the counts: with
      // MaxGeneration 2 the line reads GC(0/1/2|LOH): a/b/c|d.
      builder.AppendLine($"GC({string.Join("/", Enumerable.Range(0, memoryUsageState.CollectionCount.Count))}|LOH): {string.Join("/", memoryUsageState.CollectionCount)}|{memoryUsageState.LohCollectionCount}");

      builder.AppendLine();
      AppendHeader("IDE/Backend/ProductInfo");

      var productInfo = myApplicationHost.HostProductInfo.PresentableInfoForAboutBox();
      // Invariant formatting keeps the build date identical whatever the UI locale is.
      var builtOn = "built on " + myApplicationHost.HostProductInfo.BuildDate.ToString("yyyy-MM-dd", DateTimeFormatInfo.InvariantInfo);

      builder.AppendLine(productInfo.Master);
      builder.Append(productInfo.Detail).Append(' ').Append(builtOn).AppendLine();

      foreach (var subProduct in mySubProducts.SubProductsInfos)
        builder.AppendLine("{0} {1}", subProduct.ProductPresentableName, subProduct.Version);

      foreach (var plugin in InstalledProductsDiscovery.GetInstalledProductPlugins(myApplicationHost.HostInfo, DummyLogger.Instance))
        builder.AppendLine($"{plugin.GetPresentableName()} ({plugin.State})");

      var isInternalEx = myApplication.IsInternalMode ? "Internal Mode" : "Non-Internal Mode";
      var developmentBuild = "Unchecked build; " + isInternalEx;
      builder.AppendLine(developmentBuild);

      builder.AppendLine();
      AppendHeader("IDE/Backend/ApplicationPackages");

      // A lookup returns an empty sequence for an absent key, so FirstOrDefault below yields null
      // and the rev suffix is omitted; with duplicate names only the first revision is shown.
      var revisions = mySubplatformOriginalRevisions.ToLookup(r => r.SubplatformName);

      // Sorting by Id case-insensitively, then by Version, makes the package order independent of
      // injection order.
      foreach (var artifact in myApplicationPackageArtifacts
        .OrderBy(artifact => artifact.Id, StringComparer.InvariantCultureIgnoreCase)
        .ThenBy(artifact => artifact.Version))
      {
        builder.Append(artifact.CompanyNameHuman);
        builder.Append(' ');
        // Backslashes become spaces, so a relative path Foo\Bar prints as "Foo Bar".
        builder.Append(artifact.SubplatformName.RelativePath.FullPath.Replace('\\', ' '));
        builder.Append(" build ".NON_LOCALIZABLE());
        builder.Append(artifact.Version);
        builder.Append(" on ".NON_LOCALIZABLE());
        builder.Append(artifact.BuiltOn.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));

        // The best-before part appears only for artifacts that have that date.
        if (artifact.BestBefore != null)
        {
          builder.Append(" best before ".NON_LOCALIZABLE());
          builder.Append(artifact.BestBefore.Value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
        }

        var revision = revisions[artifact.SubplatformName].FirstOrDefault();

        if (revision != null)
        {
          builder.Append(" rev ".NON_LOCALIZABLE()).Append(revision.RevisionIdentity);
        }

        builder.AppendLine();
      }

      builder.AppendLine();
      AppendHeader("Network");

      // Only counts and each certificate's simple name are printed, not full subjects or
      // thumbprints.
      var acceptedCertificate = myCertificateManagerHost.GetAcceptedCertificates();
      var rejectedCertificates = myCertificateManagerHost.GetRejectedCertificates();

      builder.AppendLine($"Accepted certificates: {acceptedCertificate.Count}");
      foreach (var certificate in acceptedCertificate)
      {
        builder.AppendLine($"* {certificate.GetNameInfo(X509NameType.SimpleName, false)}");
      }

      builder.AppendLine($"Rejected certificates: {rejectedCertificates.Count}");
      foreach (var certificate in rejectedCertificates)
      {
        builder.AppendLine($"* {certificate.GetNameInfo(X509NameType.SimpleName, false)}");
      }

      // IsEnabled is checked on every report, so a provider can appear in one report and not the
      // next.
      foreach (var diagnosticProvider in myDiagnosticProviders)
      {
        if (diagnosticProvider.IsEnabled())
        {
          builder.AppendLine();
          AppendHeader(diagnosticProvider.GetTitle());
          // Append rather than AppendLine: any trailing newline comes from the provider's own
          // text.
          builder.Append(diagnosticProvider.GetText());
        }
      }

      return builder.ToString();
    }

    /// <summary>
    /// Feeds the Project References block with the references from all target frameworks.
    /// </summary>
    private static ICollection<IProject> GetReferencedProjects(IProject project) =>
      project.GetReferencedProjectsFromAllTargetFrameworks(true);

    [Pure]
    [CanBeNull]
    private static string Present([CanBeNull] IBuildTool buildTool) =>
      buildTool != null ? $"{buildTool.ShortPresentation()} ({buildTool.ExePath.FullPath})" : None;

    [Pure]
    [CanBeNull]
    private static string Present([CanBeNull] MonoRuntime monoRuntime) =>
      monoRuntime != null ? $"{monoRuntime.ExePath.FullPath}" : None;

    /// <summary>
    /// Example: Sdk version 6.0.100 with CLI SDKs 6.0.100 and 7.0.100 gives
    /// "6.0.100(6.0.100;7.0.100)"; a null Sdk leaves the part before the parenthesis empty.
    /// </summary>
    [Pure]
    [CanBeNull]
    private static string PresentSdk([CanBeNull] DotNetCoreToolset toolset) =>
      toolset != null ? $"{toolset.Sdk?.Version}({string.Join(";", toolset.Cli.Sdks.Select(sdk => sdk.Version.ToNormalizedString()))})" : None;

    /// <summary>
    /// One line per runtime group, "* name v1;v2", joined with "\n" rather than
    /// Environment.NewLine.
    /// </summary>
    [Pure]
    [CanBeNull]
    private static string PresentRuntimes([CanBeNull] DotNetCoreToolset toolset) =>
      toolset != null ? string.Join("\n", toolset.Cli.Runtimes.Select(x => $"* {x.Name} {string.Join(";", x.Versions)}")) : None;

    [Pure]
    [CanBeNull]
    private static string Present([CanBeNull] IDotNetCoreCli cli) =>
      cli != null ? $"{cli.ExePath.FullPath}" : None;

    /// <summary>
    /// Returns true only when the solution toolset has the platform's runtime group with some
    /// version at or above 3.1.0; a null toolset, CLI or runtime list, or a missing group, gives
    /// false.
    /// </summary>
    private bool CanRunRiderOnMachineWideNetCore(Unit arg)
    {
      var runtimes = mySolutionToolset.GetDotNetCoreToolset()?.Cli?.Runtimes;

      if (runtimes == null)
        return false;

      // On Windows the desktop runtime group is required; other platforms need only the base
      // runtime group.
      var runtimeName = PlatformUtil.IsRunningUnderWindows
        ? DotNetCoreRuntime.WellKnownRuntimeName.WindowsDesktopApp
        : DotNetCoreRuntime.WellKnownRuntimeName.NetCoreApp;

      var runtimeGroup = runtimes.FirstOrDefault(x => x.Name == runtimeName);

      if (runtimeGroup == null)
        return false;

      var requiredVersion = NuGetVersion.Parse("3.1.0");

      // NuGetVersion ordering means 3.1.0 and 5.0.0 pass, while 3.0.3 and the prerelease
      // 3.1.0-preview1 fail, because a prerelease sorts below its release.
      return runtimeGroup.Versions.Any(x => x >= requiredVersion);
    }
  }

  /// <summary>
  /// Queues Collect as a recurring task on the component lifetime, so it stops when that lifetime
  /// ends.
  /// </summary>
  [SolutionComponent]
  public class RiderGcCollector
  {
    private static readonly TimeSpan ourDefaultInterval = TimeSpan.FromMinutes(60);
    private readonly ILogger myLogger;

    public RiderGcCollector(
      Lifetime lifetime,
      ILogger logger,
      IThreading threading)
    {
      myLogger = logger;

      threading.Tasks.QueueRecurring(
        lifetime,
        Collect,
        DateTime.Now + ourDefaultInterval,
        ourDefaultInterval);
    }

    /// <summary>
    /// Times GcUtil.UltraCollect and logs the duration plus a memory snapshot at Verbose level; the
    /// snapshot is taken after the call, so it shows post-collection figures.
    /// </summary>
    private void Collect()
    {
      myLogger.Verbose("Started UltraGcCollect.");
      var stopwatch = Stopwatch.StartNew();
      GcUtil.UltraCollect();
      stopwatch.Stop();

      myLogger.Verbose($"Finished UltraGcCollect ({stopwatch.ElapsedMilliseconds} ms): " + Environment.NewLine +
                       MemoryStateToString(RiderMemoryUsageIndicator.GetState()));
    }

    private static string MemoryStateToString(RdMemoryUsageState state)
    {
      var sb = new StringBuilder();
      sb.AppendLine("Allocated managed memory : " + MemoryToStr(state.AllocatedManagedMemory));
      sb.AppendLine("Working set              : " + MemoryToStr(state.WorkingSet));
      sb.AppendLine("Private memory size      : " + MemoryToStr(state.PrivateMemorySize));
      sb.AppendLine("Virtual memory size      : " + MemoryToStr(state.VirtualMemorySize));
      // Prints one line per generation index, matching the list GetState builds.
      for (int i = 0; i < state.CollectionCount.Count; i++)
        sb.AppendLine("GC(" + i + ")   : " + state.CollectionCount[i]);
      sb.AppendLine("GC(LOH) : " + state.LohCollectionCount);
      return sb.ToString();
    }

    private static string MemoryToStr(long memoryInBytes)
    {
      // Integer division truncates, so anything under 1,048,576 bytes prints as 0 MB.
      return (memoryInBytes / 1024 / 1024) + " MB";
    }
  }

  /// <summary>
  /// While the client-side IsEnabled is true, it serves GC requests and publishes a snapshot every
  /// second. Both are bound to the lifetime that WhenTrue gives each enabled period, so they stop
  /// when the flag turns false.
  /// </summary>
  [SolutionComponent]
  public class RiderMemoryUsageIndicator
  {
    private static readonly TimeSpan ourInterval = TimeSpan.FromSeconds(1);
    private readonly MsBuildExeBuildRunner myMSBuildExeBuildRunner;
    private readonly RdMemoryUsageIndicator myIndicator;

    public RiderMemoryUsageIndicator(Lifetime lifetime, ISolution solution, MsBuildExeBuildRunner msBuildExeBuildRunner)
    {
      myMSBuildExeBuildRunner = msBuildExeBuildRunner;
      myIndicator = solution.GetProtocolSolution().GetDiagnosticsModel().MemoryUsageIndicator;

      myIndicator.IsEnabled.WhenTrue(lifetime, indicatorLifetime =>
      {
        // Client GC requests are honoured only during an enabled period.
        myIndicator.GcCollect.Advise(indicatorLifetime, GcUtil.UltraCollect);

        indicatorLifetime.StartBackgroundAsync(async () =>
        {
          while (indicatorLifetime.IsAlive)
          {
            // The delay comes before each publish, so the first state arrives after one interval;
            // passing the lifetime ends the wait when the period ends.
            await Task.Delay(ourInterval, indicatorLifetime);
            myIndicator.State.SetValue(GetStateFull());
          }
        });
      });
    }

    /// <summary>
    /// Adds read/write byte counts for each running MSBuild runner session, labelled "MSBuild
    /// runner - " plus its wire Id, and for the main connection, labelled "Main". Sessions without
    /// a wire base are dropped by WhereNotNull, and "Main" is omitted when its wire base is null.
    /// </summary>
    private RdMemoryUsageState GetStateFull()
    {
      var protocols = myMSBuildExeBuildRunner
        .RunningSessions.Select(it => it.GetProtoOrThrow().Wire.GetWireBase()).WhereNotNull()
        .Select(it => Pair.Of("MSBuild runner - " + it.Id, it))
        .Concat(
          myIndicator.GetProtoOrThrow().Wire.GetWireBase() != null ? 
            new[] { Pair.Of("Main", myIndicator.GetProtoOrThrow().Wire.GetWireBase()) } :
            EmptyArray<Pair<string, Rd.Impl.SocketWire.Base>>.Instance
        )
        .ToArray();

      return GetState(protocols);
    }

    /// <summary>
    /// Snapshot without per-connection statistics, used by the report and the periodic collector.
    /// </summary>
    public static RdMemoryUsageState GetState()
    {
      return GetState(EmptyArray<Pair<string, Rd.Impl.SocketWire.Base>>.Instance);
    }

    /// <summary>
    /// GC.GetTotalMemory(false) does not force a collection, so the managed figure can include
    /// unreclaimed garbage.
    /// </summary>
    private static RdMemoryUsageState GetState(Pair<string, Rd.Impl.SocketWire.Base>[] protocols)
    {
      var proc = Process.GetCurrentProcess();
      return new RdMemoryUsageState(
        proc.PrivateMemorySize64,
        proc.VirtualMemorySize64,
        proc.WorkingSet64,
        GC.GetTotalMemory(false),
        Enumerable.Range(0, GC.MaxGeneration + 1).Select(GC.CollectionCount).ToList(),
        GcUtil.LohCollectionCount,
        protocols.ToList(it => new RdProtocolStatistic(it.First, it.Second.WrittenBytesCount, it.Second.ReadBytesCount)));
    }
  }
}
