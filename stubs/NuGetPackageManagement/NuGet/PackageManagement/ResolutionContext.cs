// Stand-in for NuGet's ResolutionContext: how the dependencies of packages are resolved.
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
