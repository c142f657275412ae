// Stand-in for the vendor platform's NuGetLockFileInfo: what a project's restore wrote to its
// assets file: the package folders it restored into, the versions it resolved, and for each target
// framework, each package with the packages that depend on it (joined over the frameworks, the
// packages the project gets through others).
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

    /// <summary>Each package that the project gets through others, with the packages it comes through under all target frameworks.</summary>
    public IEnumerable<NuGetImplicitPackageIdentity> GetJoinedReverseDependencies()
    {
      var joined = new Dictionary<PackageIdentity, NuGetImplicitPackageIdentity>();
      foreach (var target in TargetReverseDependencies)
      foreach (var (identity, origins) in target.ReverseDependencies)
      {
        if (!joined.TryGetValue(identity, out var implicitIdentity)) joined[identity] = implicitIdentity = new NuGetImplicitPackageIdentity(identity);
        foreach (var origin in origins)
          if (!implicitIdentity.Origins.Contains(origin)) implicitIdentity.Origins.Add(origin);
      }
      return joined.Values;
    }
  }

  public sealed record NuGetTargetReverseDependencies(NuGetFramework TargetFramework, Dictionary<PackageIdentity, List<PackageIdentity>> ReverseDependencies);
}
