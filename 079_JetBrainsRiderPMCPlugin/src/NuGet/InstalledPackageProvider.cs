/*
 * Reads installed package references from NuGet projects, either per project with an optional
 * case-insensitive ID-prefix filter and paging, or as a single package found by exact ID, ignoring
 * case.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.Application.Parts;
using JetBrains.ProjectModel;
using NuGet.Packaging;
using NuGet.ProjectManagement;

namespace JetBrains.Rider.PMC.Plugin.NuGet;

[SolutionComponent(Instantiation.DemandAnyThreadUnsafe)]
public class InstalledPackageProvider
{
  /// <summary>
  /// Skip and take apply to each project separately, not across all projects: with skip 2 and take
  /// 3, every project yields its third to fifth matches.
  /// </summary>
  public async Task<Dictionary<NuGetProject, IEnumerable<PackageReference>>> GetInstalledPackagesAsync(
    IEnumerable<NuGetProject> projects, string filter, int skip, int? take, CancellationToken cancellationToken)
  {
    var installedPackages = new Dictionary<NuGetProject, IEnumerable<PackageReference>>();
    foreach (var project in projects)
    {
      var packages = await project.GetInstalledPackagesAsync(cancellationToken);

      if (!string.IsNullOrEmpty(filter))
        packages = packages.Where(p =>
          p.PackageIdentity.Id.StartsWith(filter, System.StringComparison.OrdinalIgnoreCase));

      // Where, Skip and Take are deferred, so each dictionary value is evaluated only when the
      // caller enumerates it.
      packages = packages.Skip(skip);

      if (take != null)
        packages = packages.Take((int)take);

      // Passing the same project twice makes Add throw.
      installedPackages.Add(project, packages);
    }

    return installedPackages;
  }

  [ItemCanBeNull]
  public async Task<PackageReference> GetInstalledPackageAsync(NuGetProject project, string packageId, CancellationToken cancellationToken)
  {
    // Returns null when no package ID matches.
    return (await project.GetInstalledPackagesAsync(cancellationToken)).FirstOrDefault(p =>
      p.PackageIdentity.Id.Equals(packageId, System.StringComparison.OrdinalIgnoreCase));
  }
}
