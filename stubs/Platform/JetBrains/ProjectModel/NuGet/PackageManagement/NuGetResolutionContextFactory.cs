// Stand-in for the vendor platform's NuGetResolutionContextFactory: NuGet's resolution context of
// the options an operation is given.
using NuGet.PackageManagement;
using NuGet.Resolver;

namespace JetBrains.ProjectModel.NuGet.PackageManagement
{
  public static class NuGetResolutionContextFactory
  {
    public static ResolutionContext Create(DependencyBehavior dependencyBehavior, bool allowPrerelease, bool includeUnlisted, VersionConstraints versionConstraints) =>
      new ResolutionContext(dependencyBehavior, allowPrerelease, includeUnlisted, versionConstraints);
  }
}
