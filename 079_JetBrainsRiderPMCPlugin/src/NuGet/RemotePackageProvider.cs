/*
 * Queries NuGet feeds through NuGetResourceFacade for id completion, exact lookup, latest-version
 * lookup and paged search. The lookups pick the highest version by VersionComparer.VersionRelease
 * and replace its version list through WithVersions. The latest-version lookup first narrows
 * versions to what the reference project's installed package allows. Search wraps the feeds in a
 * MultiSourcePackageFeed and hands paging to PackageFeedEnumerator, reporting per-source failures
 * through a callback. No state is kept besides the injected facade and logger.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.Application.Parts;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.NuGet.Configs;
using JetBrains.Rider.PMC.Plugin.NuGet.Util;
using JetBrains.Util;
using NuGet.Packaging;
using NuGet.Packaging.Core;
using NuGet.ProjectManagement;
using NuGet.Protocol.Core.Types;
using NuGet.Versioning;

namespace JetBrains.Rider.PMC.Plugin.NuGet;

[SolutionComponent(InstantiationEx.LegacyDefault)]
public class RemotePackageProvider
{
  [NotNull] private readonly NuGetResourceFacade myNuGetResourceFacade;
  [NotNull] private readonly ILogger myLogger;

  public RemotePackageProvider([NotNull] NuGetResourceFacade nuGetResourceFacade, [NotNull] ILogger logger)
  {
    myNuGetResourceFacade = nuGetResourceFacade;
    myLogger = logger;
  }

  public async Task<IEnumerable<string>> CompletePackageIdAsync([NotNull] IEnumerable<NuGetFeed> feeds,
    [NotNull] string idPrefix, bool includePrerelease, CancellationToken cancellationToken)
  {
    var foundIds = await myNuGetResourceFacade.IdStartsWithAsync(feeds, idPrefix, includePrerelease, cancellationToken);
    // Case-insensitive, so "Foo.Bar" and "foo.bar" returned by two feeds collapse to the first one
    // seen.
    return foundIds.Distinct(StringComparer.OrdinalIgnoreCase);
  }

  [ItemCanBeNull]
  public async Task<IPackageSearchMetadata?> FindExactPackageAsync([NotNull] IEnumerable<NuGetFeed> feeds,
    [NotNull] string packageId, bool includePrerelease, CancellationToken cancellationToken)
  {
    // Materialized once because the results are read twice, for the highest version and for the
    // version list.
    var findPackages = (await myNuGetResourceFacade.GetPackageMetadataAsync(feeds, packageId, includePrerelease, false, true,
      cancellationToken)).ToArray();
    // Highest version wins, e.g. 2.0.0-beta over 1.9.0 when prerelease results are included.
    var metadata = findPackages.OrderByDescending(m => m.Identity.Version,
      VersionComparer.VersionRelease).FirstOrDefault();

    // One entry per version; when several feeds report the same version, the one with the lowest
    // DownloadCount is kept.
    var versionInfo = findPackages.GroupBy(m => m.Identity.Version)
      .Select(g => g.OrderBy(v => v.DownloadCount).First())
      .Select(m => new VersionInfo(m.Identity.Version, m.DownloadCount));

    // Null when no feed returned the package.
    return metadata?.WithVersions(versionInfo);
  }

  public async Task<IPackageSearchMetadata?> GetLatestPackageAsync(
    [NotNull] IEnumerable<NuGetFeed> feeds, [NotNull] NuGetProject referenceProject,
    [NotNull] PackageIdentity packageIdentity, bool includePrerelease, CancellationToken cancellationToken)
  {
    cancellationToken.ThrowIfCancellationRequested();

    // Package ids are matched ignoring case.
    var installedPackages = (await referenceProject.GetInstalledPackagesAsync(cancellationToken))
      .Where(r => StringComparer.OrdinalIgnoreCase.Equals(r.PackageIdentity.Id, packageIdentity.Id));

    // The first installed reference with a non-null AllowedVersions constrains the search; if none
    // has one, e.g. the package is not installed, VersionRange.All lets every version through.
    var allowedVersions = installedPackages.Select(r => r.AllowedVersions)
      .FirstOrDefault(v => v != null) ?? VersionRange.All;

    // ToList calls every per-feed lookup before awaiting, so all feeds are queried together; feeds
    // with no matching version give null and are dropped.
    var results = (await TaskUtility.ExecuteWithErrorLoggingAsync(
        feeds.Select(f => GetLatestPackageMetadataAsync(f, packageIdentity.Id, includePrerelease, cancellationToken,
          allowedVersions))
          .ToList(),
        myLogger))
      .Where(m => m != null);

    var metadata = results.OrderByDescending(e => e.Identity.Version,
      VersionComparer.VersionRelease).FirstOrDefault();
    // The version list is built on demand from all feeds' results, not just the chosen one.
    return metadata?.WithVersions(() => MergeVersionsAsync(packageIdentity, results));
  }

  [NotNull]
  public IEnumerable<IPackageSearchMetadata> SearchForPackages(
    [NotNull] IEnumerable<NuGetFeed> feeds, [NotNull] string searchString, bool includePrerelease,
    [NotNull] Action<string> handleError, CancellationToken cancellationToken)
  {
    // Delisted packages are left out, while prerelease ones follow the caller's flag.
    var filter = new SearchFilter(includePrerelease)
    {
      IncludeDelisted = false
    };
    var feed = new MultiSourcePackageFeed(feeds, myNuGetResourceFacade, myLogger);
    // Only the first page is requested here and not awaited; the enumerator awaits it and fetches
    // later pages.
    var initialSearchResultTask = feed.SearchAsync(searchString, filter, cancellationToken);

    return PackageFeedEnumerator.Enumerate(feed, initialSearchResultTask,
      (source, exception) =>
      {
        // Produces e.g. "Failed to search source: <source>" followed by the exception message on a
        // second line.
        var errorMessage = "Failed to search source: " + source + "\n" +
                           "Exception: " + exception.Message;
        handleError(errorMessage);
      }, cancellationToken);
  }

  [ItemCanBeNull]
  private async Task<IPackageSearchMetadata?> GetLatestPackageMetadataAsync([NotNull] NuGetFeed feed,
    [NotNull] string packageId, bool includePrerelease, CancellationToken cancellationToken,
    [CanBeNull] VersionRange allowedVersions = null)
  {
    cancellationToken.ThrowIfCancellationRequested();

    var packages = await myNuGetResourceFacade.GetPackageMetadataAsync(feed, packageId, includePrerelease, false, true, cancellationToken);

    // A null range means no filtering; a range such as [1.0, 2.0) keeps 1.5.0 and drops 2.1.0.
    if (allowedVersions != null)
    {
      packages = packages.Where(p => allowedVersions.Satisfies(p.Identity.Version));
    }

    // Sorted newest first, so the first element is the latest allowed version and the version list
    // runs newest to oldest.
    var packageList = packages.OrderByDescending(e => e.Identity.Version,
      VersionComparer.VersionRelease).ToList();

    var metadata = packageList.FirstOrDefault();
    var versions = packageList.Select(m => new VersionInfo(m.Identity.Version, m.DownloadCount));
    return metadata?.WithVersions(versions);
  }

  [NotNull]
  private static async Task<IEnumerable<VersionInfo>> MergeVersionsAsync([NotNull] PackageIdentity identity,
    [NotNull] IEnumerable<IPackageSearchMetadata> packages)
  {
    // Some feeds provide incomplete version listings (i.e. the listing doesn't include the version of the package itself),
    // so merge the versions with the version from the package's Identity to produce a complete list of versions.
    var allVersions = (await Task.WhenAll(packages.Select(m=>m.GetVersionsAsync())))
      .SelectMany(v => v)
      .Concat(new [] { new VersionInfo(identity.Version) });
    // Entries from several feeds and the identity's own version collapse to one per version,
    // keeping the lowest DownloadCount.
    return allVersions
      .GroupBy(v => v.Version)
      .Select(g => g.OrderBy(v => v.DownloadCount).First())
      .ToArray();
  }
}
