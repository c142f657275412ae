<<<<<<< HEAD
// Stand-in for the vendor platform's NuGetResolutionContextFactory: NuGet's resolution context of
// the options an operation is given.
=======
// Stand-in for the vendor platform's NuGetResolutionContextFactory: how an install resolves versions.
>>>>>>> task-005d
using NuGet.PackageManagement;
using NuGet.Resolver;

namespace JetBrains.ProjectModel.NuGet.PackageManagement
{
  public static class NuGetResolutionContextFactory
  {
<<<<<<< HEAD
    public static ResolutionContext Create(DependencyBehavior dependencyBehavior, bool allowPrerelease, bool includeUnlisted, VersionConstraints versionConstraints) =>
      new ResolutionContext(dependencyBehavior, allowPrerelease, includeUnlisted, versionConstraints);
=======
    public static ResolutionContext Create(DependencyBehavior dependencyBehavior, bool allowPrerelease, bool includeIncompatible, VersionConstraints versionConstraints) =>
      new ResolutionContext(dependencyBehavior, allowPrerelease, false, versionConstraints);
>>>>>>> task-005d
  }
}
