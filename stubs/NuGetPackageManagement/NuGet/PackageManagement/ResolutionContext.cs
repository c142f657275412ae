// Stand-in for NuGet.PackageManagement's ResolutionContext: how an install resolves the versions of a
// package and its dependencies.
using NuGet.Resolver;

namespace NuGet.PackageManagement
{
  public class ResolutionContext
  {
    public ResolutionContext(DependencyBehavior dependencyBehavior, bool includePrelease, bool includeUnlisted, VersionConstraints versionConstraints)
    {
      DependencyBehavior = dependencyBehavior;
      IncludePrerelease = includePrelease;
      IncludeUnlisted = includeUnlisted;
      VersionConstraints = versionConstraints;
    }

    public DependencyBehavior DependencyBehavior { get; }
    public bool IncludePrerelease { get; }
    public bool IncludeUnlisted { get; }
    public VersionConstraints VersionConstraints { get; }
  }
}
