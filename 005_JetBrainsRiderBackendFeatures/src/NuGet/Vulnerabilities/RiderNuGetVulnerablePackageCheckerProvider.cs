/*
 * Bridges NuGet package-check requests to the shared packages provider and signals the checker
 * when results are ready. FetchPackageCheck turns an id and version into a package name and adds
 * it to the provider's collection. Each time the vulnerable-packages tracker reports that it is in
 * sync, the inherited Update event fires so consumers can read fresh results.
 */
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Assemblies.Impl;
using JetBrains.ProjectModel.Assemblies.Interfaces;
using JetBrains.ProjectModel.NuGet.Searching.Fetching;
using JetBrains.MelbeTra.Feature.Services.PackageChecker;

namespace JetBrains.Rider.Backend.Features.NuGet.Vulnerabilities
{
  [SolutionComponent]
  public class RiderNuGetVulnerablePackageCheckerProvider : NuGetPackageCheckerProvider
  {
    private readonly RiderNuGetPackageCheckerPackagesProvider myPackageCheckerPackagesProvider;

    public
      RiderNuGetVulnerablePackageCheckerProvider(Lifetime lifetime,
        RiderNuGetPackageCheckerPackagesProvider packageCheckerPackagesProvider,
        IVulnerablePackagesTracker vulnerablePackagesTracker)
    {
      myPackageCheckerPackagesProvider = packageCheckerPackagesProvider;
      // Subscribes for the component lifetime, so UpdateSync runs whenever InSync becomes true.
      vulnerablePackagesTracker.InSync.WhenTrue(lifetime, _ => UpdateSync());
    }

    public override void FetchPackageCheck(string id, string version)
    {
      // The raw id is wrapped in a NugetId, and the version string is stored as given.
      var package = new NugetPackageNameImpl(new NugetId(id), version);
      myPackageCheckerPackagesProvider.Add(package);
    }

    private void UpdateSync()
    {
      // This carries no data, so listeners must query the tracker or provider themselves after it
      // fires.
      Update.Fire();
    }
  }
}
