/*
 * Builds the NuGet metadata for one project that is sent to the frontend. Direct package
 * references come from the reference tracker. Transitive packages come from the lock file's
 * reverse dependencies, and any identity already referenced directly is dropped from them. Each
 * package becomes an Rd model holding its id, its version string and the sorted installation
 * directories of the stored nupkgs with that id. While the solution is being loaded from cache,
 * both lists come back empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Collections;
using JetBrains.Lifetimes;
using JetBrains.Util;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.NuGet.Packaging;
using JetBrains.ProjectModel.NuGet.PackageManagement;
using JetBrains.Rider.Model;
using NuGet.Packaging;
using NuGet.Packaging.Core;
using JetBrains.ProjectModel.NuGet.ProjectModel;
using JetBrains.ProjectModel.NuGet.ProjectModel.Rider;

namespace JetBrains.Rider.Backend.Features.NuGet
{
  [SolutionComponent]
  public class NuGetFrontendMetadataProvider
  {
    private readonly NuGetNupkgStorage myNupkgStorage;
    private readonly NuGetPackageReferenceTracker myPackageReferenceTracker;
    private readonly INuGetSolutionManager myNuGetSolutionManager;
    private readonly NuGetLockFileTracker myLockFileTracker;

    
    public NuGetFrontendMetadataProvider(
      NuGetNupkgStorage nupkgStorage,
      NuGetPackageReferenceTracker packageReferenceTracker,
      INuGetSolutionManager nuGetSolutionManager,
      NuGetLockFileTracker lockFileTracker)
    {
      myNupkgStorage = nupkgStorage;
      myPackageReferenceTracker = packageReferenceTracker;
      myNuGetSolutionManager = nuGetSolutionManager;
      myLockFileTracker = lockFileTracker;
    }

    /// <summary>
    /// The single project is wrapped in a list because the helpers take lists. The direct list is
    /// materialized once and then used for both the filter set and the conversion.
    /// </summary>
    public RdNuGetLightMetadataCollection GetMetadata(IProject project)
    {
      var projects = new List<IProject>
      {
        project
      };

      var directProjectReferences = GetInstalledPackages(projects).ToList();

      // The filter matches the whole PackageIdentity, id and version. So the same id at another
      // version is still reported as transitive.
      var directProjectReferencesIdentitiesSet = directProjectReferences.Select(r => r.PackageIdentity).ToJetHashSet();
      var transitiveProjectReferences = GetInstalledPackagesTransitive(projects)
        .Where(r => !directProjectReferencesIdentitiesSet.Contains(r.Identity));

      var directReferencesRd = directProjectReferences.Select(ToRd).ToList();
      var transitiveReferencesRd = transitiveProjectReferences.Select(ToRd).ToList();

      
      return new RdNuGetLightMetadataCollection(directReferencesRd, transitiveReferencesRd);
    }

    private RdNuGetLightMetadata ToRd(PackageReference reference)
    {
      var identity = new RdPackageIdentity(reference.PackageIdentity.Id, reference.PackageIdentity.Version.ToString());
      return new RdNuGetLightMetadata(identity, GetInstallationPaths(reference.PackageIdentity.Id));
    }

    private RdNuGetLightImplicitlyInstalledMetadata ToRd(NuGetImplicitPackageIdentity identity)
    {
      var identityOrigins = identity.Origins.Select(o => new RdPackageIdentity(o.Id, o.Version.ToString())).ToList();
      var identityRd = new RdPackageIdentity(identity.Identity.Id, identity.Identity.Version.ToString());

      return new RdNuGetLightImplicitlyInstalledMetadata(identityRd, identityOrigins, GetInstallationPaths(identity.Identity.Id));
    }

    [NotNull]
    private List<string> GetInstallationPaths([CanBeNull] string packageId)
    {
      // A null id gives an empty list and skips the storage lookup.
      if (packageId == null)
        return new List<string>();

      // The lookup passes only the id, not the version, so the paths are not narrowed to the
      // referenced version.
      var nupkgs = myNupkgStorage.GetAllNupkgsByName(packageId);
      // The paths are sorted so the frontend gets them in a stable order.
      return nupkgs.Select(nupkg => nupkg.InstallationDirectory.FullPath).OrderBy(path => path).ToList();
    }

    private IEnumerable<PackageReference> GetInstalledPackages(IReadOnlyList<IProject> projects)
    {
      // While the solution is loading from cache, no packages are reported.
      if (myNuGetSolutionManager.IsSolutionBeingLoadedFromCache || projects.IsEmpty())
        return EmptyList<PackageReference>.Instance;

      var list = new List<PackageReference>();
      foreach (var project in projects) 
        list.AddRange(myPackageReferenceTracker.GetInstalledPackages(project));
      // Duplicate references across projects are collapsed before the result is ordered by
      // identity.
      return list.Distinct().OrderBy(r => r.PackageIdentity);
    }

    [NotNull, ItemNotNull]
    private IEnumerable<NuGetImplicitPackageIdentity> GetInstalledPackagesTransitive(IReadOnlyList<IProject> projects)
    {
      if (myNuGetSolutionManager.IsSolutionBeingLoadedFromCache || projects.IsEmpty())
        return EmptyList<NuGetImplicitPackageIdentity>.Instance;

      // Keying by identity merges the origins of one package found in several projects or target
      // frameworks into a single entry.
      var identities = new Dictionary<PackageIdentity, NuGetImplicitPackageIdentity>();
      foreach (var project in projects)
      {
        var lockFileInfo = myLockFileTracker.GetLockFileInfoForProject(project);
        // Projects without lock file info add nothing to the transitive list.
        if (lockFileInfo is null)
          continue;

        foreach (var targetDependencies in lockFileInfo.TargetReverseDependencies)
        {
          foreach (var (identity, origins) in targetDependencies.ReverseDependencies)
          {
            if (IsDegenerateCase(identity, origins))
              continue;

            // The first sighting of an identity creates its entry; later sightings append their
            // origins to it.
            identities.GetOrCreateValue(identity, () => new NuGetImplicitPackageIdentity(identity)).Origins.AddRange(origins);
          }
        }
      }

      return identities.Values.OrderBy(r => r.Identity);
    }

    /// <summary>
    /// Check for edge case where the package itself is present is origins.
    /// </summary>
    private static bool IsDegenerateCase([NotNull] PackageIdentity identity, [NotNull] List<PackageIdentity> origins)
    {
      // Example: identity Foo 2.0 with origins [foo 1.0] is degenerate, because the ids match
      // ignoring case and version. With origins [Foo 1.0, Bar 3.0] the count is 2, so the entry is
      // kept.
      return origins.Count == 1 && identity.Id.Equals(origins.First().Id, StringComparison.OrdinalIgnoreCase);
    }
  }
}
