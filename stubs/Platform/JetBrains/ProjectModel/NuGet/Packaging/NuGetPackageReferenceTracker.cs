// Stand-in for the vendor platform's NuGetPackageReferenceTracker: the packages that each project of
// the solution references (its PackageReference items, as MSBuild evaluates them), at the versions
// that the project's restore resolved, else at the least version that the project asks for.
using System.Collections.Generic;
using System.Linq;
using JetBrains.ProjectModel.Impl;
using JetBrains.ProjectModel.NuGet.ProjectModel;
using NuGet.Packaging;
using NuGet.Packaging.Core;
using NuGet.Versioning;

namespace JetBrains.ProjectModel.NuGet.Packaging
{
  [SolutionComponent]
  public class NuGetPackageReferenceTracker
  {
    private readonly NuGetLockFileTracker myLockFileTracker;

    public NuGetPackageReferenceTracker(NuGetLockFileTracker lockFileTracker) { myLockFileTracker = lockFileTracker; }

    /// <summary>A reference for each package of the project and each of its target frameworks.</summary>
    public IEnumerable<PackageReference> GetInstalledPackages(IProject project)
    {
      if (project is not ProjectImpl impl) return new List<PackageReference>();
      var resolved = myLockFileTracker.GetLockFileInfoForProject(project)?.ResolvedVersions ?? new Dictionary<string, NuGetVersion>();
      var references = new List<PackageReference>();
      foreach (var (id, asked) in impl.PackageReferenceVersions)
      {
        var version = resolved.GetValueOrDefault(id) ?? (VersionRange.TryParse(asked ?? "", out var range) ? range.MinVersion : null);
        references.AddRange(project.TargetFrameworkIds.Select(framework => new PackageReference(new PackageIdentity(id, version), framework.NuGetFramework)));
      }
      return references;
    }
  }
}
