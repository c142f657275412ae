// Stand-in for the vendor platform's NuGetInstalledPackageChecker: whether a project has a package
// installed, for a target framework, at a version.
using System;
using System.Linq;
using JetBrains.Util.Dotnet.TargetFrameworkIds;
using NuGet.Versioning;

namespace JetBrains.ProjectModel.NuGet.Packaging
{
  [SolutionComponent]
  public class NuGetInstalledPackageChecker
  {
    private readonly NuGetPackageReferenceTracker myTracker;

    public NuGetInstalledPackageChecker(NuGetPackageReferenceTracker tracker) { myTracker = tracker; }

    public bool IsPackageInstalled(IProject project, TargetFrameworkId targetFrameworkId, string packageId, string version) =>
      NuGetVersion.TryParse(version, out var wanted) && myTracker.GetInstalledPackages(project).Any(reference =>
        reference.TargetFramework == targetFrameworkId.NuGetFramework
        && reference.PackageIdentity.Id.Equals(packageId, StringComparison.OrdinalIgnoreCase)
        && reference.PackageIdentity.Version == wanted);

    /// <summary>Whether the project has the package installed, for any of its frameworks, at any version.</summary>
    public bool IsPackageInstalled(IProject project, string packageId) =>
      myTracker.GetInstalledPackages(project).Any(reference => reference.PackageIdentity.Id.Equals(packageId, StringComparison.OrdinalIgnoreCase));
  }
}
