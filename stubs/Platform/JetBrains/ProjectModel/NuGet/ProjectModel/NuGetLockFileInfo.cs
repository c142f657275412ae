// Stand-in for the vendor platform's NuGetLockFileInfo: what a project's restore wrote to its
// assets file: the package folders it restored into, the versions it resolved, and for each target
// framework, each package with the packages that depend on it.
using System.Collections.Generic;
using NuGet.Frameworks;
using NuGet.Packaging.Core;
using NuGet.Versioning;

namespace JetBrains.ProjectModel.NuGet.ProjectModel
{
  public sealed class NuGetLockFileInfo
  {
    public NuGetLockFileInfo(IReadOnlyList<string> packageFolderPaths, IReadOnlyDictionary<string, NuGetVersion> resolvedVersions,
      IReadOnlyList<NuGetTargetReverseDependencies> targetReverseDependencies)
    {
      PackageFolderPaths = packageFolderPaths;
      ResolvedVersions = resolvedVersions;
      TargetReverseDependencies = targetReverseDependencies;
    }

    public IReadOnlyList<string> PackageFolderPaths { get; }
    public IReadOnlyDictionary<string, NuGetVersion> ResolvedVersions { get; }
    public IReadOnlyList<NuGetTargetReverseDependencies> TargetReverseDependencies { get; }
  }

  public sealed record NuGetTargetReverseDependencies(NuGetFramework TargetFramework, Dictionary<PackageIdentity, List<PackageIdentity>> ReverseDependencies);
}
