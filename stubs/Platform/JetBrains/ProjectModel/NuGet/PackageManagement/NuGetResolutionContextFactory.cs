// Stand-in for the vendor platform's NuGetResolutionContextFactory: NuGet's resolution context of
// the options an operation is given (the third flag, whether to take in more than the listed
// compatible versions, is the context's unlisted flag).
using NuGet.PackageManagement;
using NuGet.Resolver;

namespace JetBrains.ProjectModel.NuGet.PackageManagement
{
  public static class NuGetResolutionContextFactory
  {
    public static ResolutionContext Create(DependencyBehavior dependencyBehavior, bool allowPrerelease, bool includeIncompatible, VersionConstraints versionConstraints) =>
      new ResolutionContext(dependencyBehavior, allowPrerelease, includeIncompatible, versionConstraints);
  }
}
