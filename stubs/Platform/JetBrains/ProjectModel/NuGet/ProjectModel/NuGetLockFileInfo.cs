<<<<<<< HEAD
// Stand-in for the vendor platform's NuGetLockFileInfo: what a project's restore wrote to its
// assets file, here the package folders it restored into.
using System.Collections.Generic;
=======
// Stand-in for the vendor platform's information of a project's restore (its assets file): the
// versions it resolved, and for each target framework, each package with the packages that depend
// on it.
using System.Collections.Generic;
using NuGet.Frameworks;
using NuGet.Packaging.Core;
using NuGet.Versioning;
>>>>>>> task-005d

namespace JetBrains.ProjectModel.NuGet.ProjectModel
{
  public sealed class NuGetLockFileInfo
  {
<<<<<<< HEAD
    public NuGetLockFileInfo(IReadOnlyList<string> packageFolderPaths)
    {
      PackageFolderPaths = packageFolderPaths;
    }

    public IReadOnlyList<string> PackageFolderPaths { get; }
  }
=======
    public NuGetLockFileInfo(IReadOnlyDictionary<string, NuGetVersion> resolvedVersions, IReadOnlyList<NuGetTargetReverseDependencies> targetReverseDependencies)
    {
      ResolvedVersions = resolvedVersions;
      TargetReverseDependencies = targetReverseDependencies;
    }

    public IReadOnlyDictionary<string, NuGetVersion> ResolvedVersions { get; }
    public IReadOnlyList<NuGetTargetReverseDependencies> TargetReverseDependencies { get; }
  }

  public sealed record NuGetTargetReverseDependencies(NuGetFramework TargetFramework, Dictionary<PackageIdentity, List<PackageIdentity>> ReverseDependencies);
>>>>>>> task-005d
}
