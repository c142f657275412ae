// Stand-in for the package-management engine's BuildIntegratedPackageReference: the reference to a
// package that a project restoring through its project file declares, made from that dependency.
using NuGet.Frameworks;
using NuGet.LibraryModel;
using NuGet.Packaging;
using NuGet.Packaging.Core;

namespace NuGet.ProjectManagement
{
  public class BuildIntegratedPackageReference : PackageReference
  {
    public BuildIntegratedPackageReference(LibraryDependency dependency, NuGetFramework projectFramework)
      : base(new PackageIdentity(dependency.Name, dependency.LibraryRange.VersionRange?.MinVersion), projectFramework,
        userInstalled: true, developmentDependency: dependency.SuppressParent == LibraryIncludeFlags.All,
        requireReinstallation: false, allowedVersions: dependency.LibraryRange.VersionRange)
    {
    }
  }
}
