/*
 * Produces diagnostic data for the IDE frontend through the solution's diagnostics model. The
 * constructor binds two request handlers on that model. GetGeneralInfoHandler builds one
 * plain-text report in fixed sections: project and NuGet data read under the shell read lock, then
 * the .NET toolset, backend memory and GC counts, accepted and rejected certificates, and one
 * extra section per enabled diagnostic provider. CanRunRiderOnMachineWideNetCore answers whether
 * the detected .NET runtimes include a suitable version.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using JetBrains.Application.platforms;
using JetBrains.Application.Threading;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.Platform.MsBuildHost.NuGet.Models;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.BuildTools;
using JetBrains.ProjectModel.NuGet.PackageManagement;
using JetBrains.ProjectModel.NuGet.Packaging;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Backend.Features.Network;
using JetBrains.Rider.Model;
using JetBrains.RdBackend.Common.Features.Toolset;
using JetBrains.Util;
using JetBrains.Util.Dotnet.TargetFrameworkIds;
using NuGet.Versioning;

namespace JetBrains.Rider.Backend.Features.Diagnostics
{
  [SolutionComponent]
  public class RiderDiagnosticsHost
  {
    /// <summary>
    /// Placeholder printed by the Present helpers when a tool or toolset was not detected.
    /// </summary>
    private const string None = "<NONE>";
    private readonly IShellLocks myLocks;
    private readonly RiderSolutionToolset mySolutionToolset;
    private readonly ISolution mySolution;
    private readonly NuGetSolutionManager myNuGetSolutionManager;
    private readonly NuGetPackageReferenceTracker myPackageReferenceTracker;
    private readonly RiderCertificateManagerHost myCertificateManagerHost;
    /// <summary>
    /// Materialized once here, so the report sees the set of providers that existed when this
    /// component was built.
    /// </summary>
    private readonly IReadOnlyList<IRiderDiagnosticProvider> myDiagnosticProviders;

    public RiderDiagnosticsHost(IShellLocks locks, SolutionModel solutionModel, RiderSolutionToolset solutionToolset,
      ISolution solution, NuGetSolutionManager nuGetSolutionManager, NuGetPackageReferenceTracker packageReferenceTracker,
      RiderCertificateManagerHost certificateManagerHost, IEnumerable<IRiderDiagnosticProvider> diagnosticProviders)
    {
      myLocks = locks;
      mySolutionToolset = solutionToolset;
      mySolution = solution;
      myNuGetSolutionManager = nuGetSolutionManager;
      myPackageReferenceTracker = packageReferenceTracker;
      myCertificateManagerHost = certificateManagerHost;
      myDiagnosticProviders = diagnosticProviders.ToIReadOnlyList();
      
      // Handlers are bound to the solution that is current when this component is built.
      var rdSolution = solutionModel.GetCurrentSolution();
      var diagnosticModel = rdSolution.GetDiagnosticsModel();
      diagnosticModel.GetGeneralInfo.Set(GetGeneralInfoHandler);
      diagnosticModel.CanRunRiderOnMachineWideNetCore.Set(CanRunRiderOnMachineWideNetCore);
    }

    private string GetGeneralInfoHandler(Unit arg)
    {
      var builder = new StringBuilder();
      // Every section starts with a line such as "==== Toolset ====".
      void AppendHeader(string title) => builder.AppendLine($"==== {title} ====");
      
      AppendHeader("Project/NuGet Model");
      // Project model reads happen inside the read lock; the lock is released before the toolset,
      // memory and network sections are written.
      using (myLocks.UsingReadLock())
      {
        // Only projects that IsValidNuGetProject accepts are listed; other projects are left out
        // of the report.
        foreach (var project in mySolution.GetAllProjects().Where(NuGetSolutionManager.IsValidNuGetProject))
        {
          var nuGetProject = myNuGetSolutionManager.GetNuGetProject(project);
          // Shows the runtime type name of the NuGet project with the text "RiderNuGet" removed,
          // or "NA" when there is no NuGet project.
          var nuGetHost = nuGetProject is null ? "NA" : nuGetProject.GetType().Name.Replace("RiderNuGet", "");
          var tfs = string.Join(";", project.TargetFrameworkIds.Select(tfm => tfm.GetShortFolderName()));
          builder.AppendLine($"{project.Name} ({nuGetHost}) [{tfs}]");

          var projectReferences = GetReferencedProjects(project);
          builder.AppendLine($"  Project References ({projectReferences.Count})");
          foreach (var projectReference in projectReferences)
            builder.AppendLine($"  @ {projectReference.Name}");

          var nugetPackages = myPackageReferenceTracker.GetInstalledPackages(project).Select(r => r.PackageIdentity).ToList();
          builder.AppendLine($"  NuGet Packages ({nugetPackages.Count})");
          foreach (var package in nugetPackages)
            builder.AppendLine($"  * {package.Id} v{package.Version}");
        }
      }

      builder.AppendLine();
      AppendHeader("Toolset");
      builder.AppendLine("BuildTool: " + Present(mySolutionToolset.GetBuildTool()));
      builder.AppendLine("MonoRuntime: " + Present(mySolutionToolset.GetMonoRuntime()));
      var netCoreToolset = mySolutionToolset.GetDotNetCoreToolset();
      builder.AppendLine(".NET Core SDK CLI: " + Present(netCoreToolset?.Cli));
      builder.AppendLine(".NET Core SDK: " + PresentSdk(netCoreToolset));
      builder.AppendLine(".NET Core Runtimes: ");
      builder.AppendLine(PresentRuntimes(netCoreToolset));

      builder.AppendLine();
      AppendHeader("IDE/Backend");
      var memoryState = RiderMemoryUsageIndicator.GetState();
      // Integer division turns bytes into whole MB and drops the remainder: 1,610,612,736 bytes
      // gives 1536.
      var workingSet = memoryState.WorkingSet / 1024 / 1024;
      var privateMemorySize = memoryState.PrivateMemorySize / 1024 / 1024;
      var managedMemorySize = memoryState.AllocatedManagedMemory / 1024 / 1024;
      if (PlatformUtil.IsRunningOnCore)
        builder.AppendLine($".NET Core: {System.Environment.Version}");
      builder.AppendLine($"WorkingSet/PrivateMem/ManagedMem: {workingSet}/{privateMemorySize}/{managedMemorySize} MB");
      // The left part counts the generations and the right part gives their counts plus the LOH
      // count. With CollectionCount [12, 5, 2] and LohCollectionCount 1 the line reads
      // "GC(0/1/2|LOH): 12/5/2|1".
      builder.AppendLine($"GC(" + string.Join("/", Enumerable.Range(0, memoryState.CollectionCount.Count)) + $"|LOH): " + string.Join("/", memoryState.CollectionCount)+ $"|{memoryState.LohCollectionCount}" );
      
      builder.AppendLine();
      AppendHeader("Network");
      var acceptedCertificates = myCertificateManagerHost.GetAcceptedCertificates();
      var rejectedCertificates = myCertificateManagerHost.GetRejectedCertificates();
      builder.AppendLine($"Accepted certificates: {acceptedCertificates.Count}");
      foreach (var certificate in acceptedCertificates)
        builder.AppendLine("* " + certificate.GetNameInfo(System.Security.Cryptography.X509Certificates.X509NameType.SimpleName, false));
      builder.AppendLine($"Rejected certificates: {rejectedCertificates.Count}");
      foreach (var certificate in rejectedCertificates)
        builder.AppendLine("* " + certificate.GetNameInfo(System.Security.Cryptography.X509Certificates.X509NameType.SimpleName, false));

      // Providers add sections in their list order, each after the Network section.
      foreach (var diagnosticProvider in myDiagnosticProviders)
      {
        // A disabled provider contributes nothing, not even a header.
        if (!diagnosticProvider.IsEnabled()) continue;
        builder.AppendLine();
        AppendHeader(diagnosticProvider.GetTitle());
        // Append rather than AppendLine, so the provider's own text decides whether a trailing
        // newline follows.
        builder.Append(diagnosticProvider.GetText());
      }

      return builder.ToString();
    }
    private static ICollection<IProject> GetReferencedProjects(IProject project)
    {
      return project.GetReferencedProjectsFromAllTargetFrameworks(true);
    }

    private static string Present(IBuildTool buildTool) => buildTool is null ? None :
      buildTool.ShortPresentation() + " (" + buildTool.ExePath.FullPath + ")";

    private static string Present(JetBrains.Application.Platform.MonoRuntime monoRuntime) => monoRuntime is null ? None :
      monoRuntime.ExePath.FullPath;

    /// <summary>
    /// Shows the selected SDK version, then every SDK version known to the CLI in normalized form.
    /// For example "6.0.100(5.0.400;6.0.100)". When Sdk is null only the parenthesized list
    /// remains.
    /// </summary>
    private static string PresentSdk(DotNetCoreToolset toolset) => toolset is null ? None :
      toolset.Sdk?.Version + "(" + string.Join(";", toolset.Cli.Sdks.Select(sdk => ((SemanticVersion) sdk.Version).ToNormalizedString())) + ")";

    /// <summary>
    /// One runtime per line, each prefixed with "* ".
    /// </summary>
    private static string PresentRuntimes(DotNetCoreToolset toolset) => toolset is null ? None :
      string.Join("\n", toolset.Cli.Runtimes.Select(x => "* " + x));

    private static string Present(IDotNetCoreCli cli) => cli is null ? None : cli.ExePath.FullPath;

    /// <summary>
    /// Returns false when there is no toolset, CLI or runtime list, or when the runtime group for
    /// this platform is missing. On Windows the desktop runtime group is checked; elsewhere the
    /// NetCoreApp group is checked. Any version at or above 3.1.0 gives true: versions 3.0.3 and
    /// 5.0.10 pass because of 5.0.10.
    /// </summary>
    private bool CanRunRiderOnMachineWideNetCore(Unit arg)
    {
      var runtimeGroups = mySolutionToolset.GetDotNetCoreToolset()?.Cli?.Runtimes;
      if (runtimeGroups == null) return false;
      var runtimeName = PlatformUtil.IsRunningUnderWindows ? DotNetCoreRuntime.WellKnownRuntimeName.WindowsDesktopApp : DotNetCoreRuntime.WellKnownRuntimeName.NetCoreApp;
      var runtimeGroup = runtimeGroups.FirstOrDefault(x => x.Name == runtimeName);
      if (runtimeGroup == null) return false;

      var requiredVersion = NuGetVersion.Parse("3.1.0");
      return runtimeGroup.Versions.Any(x => x >= requiredVersion);
    }
  }
}
