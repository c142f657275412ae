/*
 * Wraps NuGet protocol resources in one solution component. Each single-feed method runs a
 * resource call through NuGetHost.Execute and turns a null result into a NuGetResourceException.
 * Otherwise it copies the result into an array, and for search, metadata, id and version lookups
 * writes that array into a NuGet cache before returning it. The multi-feed overloads call the
 * single-feed method once per feed, pass those tasks together to ExecuteWithErrorLoggingAsync with
 * the logger, and flatten the per-feed results into one sequence.
 */
using JetBrains.Annotations;
using JetBrains.Application.Parts;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.NuGet;
using JetBrains.ProjectModel.NuGet.Configs;
using JetBrains.ProjectModel.NuGet.Protocol;
using JetBrains.ProjectModel.NuGet.Searching.Fetching;
using JetBrains.ProjectModel.NuGet.Searching.Fetching.Cache;
using JetBrains.ProjectModel.NuGet.Shell;
using JetBrains.Rider.PMC.Plugin.NuGet.Exceptions;
using JetBrains.Rider.PMC.Plugin.NuGet.Util;
using JetBrains.Util;
using NuGet.Frameworks;
using NuGet.Packaging.Core;
using NuGet.Protocol.Core.Types;
using NuGet.Versioning;

namespace JetBrains.Rider.PMC.Plugin.NuGet
{
  [SolutionComponent(Instantiation.DemandAnyThreadSafe)]
  public class NuGetResourceFacade
  {
    private readonly NuGetHost myNuGetHost;
    private readonly NuGetCache myNuGetCache;
    private readonly NuGetCompletionRequestCache myCompletionRequestCache;
    private readonly NuGetSourceCacheContextProvider mySourceCacheContextProvider;
    private readonly ILogger myLogger;

    public NuGetResourceFacade(NuGetHost nuGetHost, NuGetCache nuGetCache,
      NuGetCompletionRequestCache completionRequestCache, NuGetSourceCacheContextProvider sourceCacheContextProvider,
      ILogger logger)
    {
      myNuGetHost = nuGetHost;
      myNuGetCache = nuGetCache;
      myCompletionRequestCache = completionRequestCache;
      mySourceCacheContextProvider = sourceCacheContextProvider;
      myLogger = logger;
    }

    /// <summary>
    /// Runs the feed's search resource over the paging window given by skip and take. It stores the
    /// returned array under the feed, filter and search term, so the cache holds exactly what the
    /// caller receives.
    /// </summary>
    public async Task<IEnumerable<IPackageSearchMetadata>> SearchAsync(NuGetFeed feed, string? searchTerm,
      SearchFilter filter, int skip, int take, CancellationToken cancellationToken)
    {
      cancellationToken.ThrowIfCancellationRequested();

      var result = ValidateAndMaterializeResult(
        await myNuGetHost.Execute<PackageSearchResource, IEnumerable<IPackageSearchMetadata>>(feed,
          r => r.SearchAsync(searchTerm, filter, skip, take, myNuGetHost.InternalNuGetLoggerAdapter, cancellationToken),
          null), feed);

      myNuGetCache.Set(feed, filter, searchTerm, result, false);
      return result;
    }
    

    /// <summary>
    /// Builds one single-feed call per feed and hands them to ExecuteWithErrorLoggingAsync with the
    /// logger. SelectMany then concatenates the per-feed arrays, so entries for the same package
    /// from two feeds are not deduplicated.
    /// </summary>
    public async Task<IEnumerable<IPackageSearchMetadata>> GetPackageMetadataAsync(IEnumerable<NuGetFeed> feeds,
      string packageId,
      bool includePrerelease, bool includeUnlisted, bool fetchLatest, CancellationToken cancellationToken)
    {
      cancellationToken.ThrowIfCancellationRequested();


      return (await feeds.Select(f => GetPackageMetadataAsync(f, packageId, includePrerelease, includeUnlisted,
        fetchLatest, cancellationToken)).ExecuteWithErrorLoggingAsync(myLogger)).SelectMany(r => r);
    }

    public async Task<IEnumerable<IPackageSearchMetadata>> GetPackageMetadataAsync(NuGetFeed feed, string packageId,
      bool includePrerelease, bool includeUnlisted, bool fetchLatest, CancellationToken cancellationToken)
    {
      cancellationToken.ThrowIfCancellationRequested();

      // A new cache context is created for each call and disposed when the method ends, after the
      // awaited request has finished with it.
      using var context = mySourceCacheContextProvider.Create();

      if (fetchLatest)
      {
        // Setting MaxAge to the current time makes NuGet treat any earlier cached HTTP response as
        // stale, so fetchLatest forces the metadata to be read from the feed.
        context.MaxAge = DateTimeOffset.UtcNow;
      }

      var metadata = ValidateAndMaterializeResult(
        await myNuGetHost.Execute<PackageMetadataResource, IEnumerable<IPackageSearchMetadata>>(feed,
          r => r.GetMetadataAsync(packageId, includePrerelease, includeUnlisted, context,
            myNuGetHost.InternalNuGetLoggerAdapter, cancellationToken), null), feed);

      // The cache key is rebuilt from the request flags. For example, includePrerelease true and
      // includeUnlisted false give SearchFilter(true) with IncludeDelisted false, stored under the
      // package id where a search term would otherwise go.
      var filter = new SearchFilter(includePrerelease) { IncludeDelisted = includeUnlisted };
      myNuGetCache.Set(feed, filter, packageId, metadata, false);
      return metadata;
    }

    /// <summary>
    /// Uses the same fan-out as the metadata overload: one private IdStartsWithAsync call per feed,
    /// with the results flattened.
    /// </summary>
    public async Task<IEnumerable<string>> IdStartsWithAsync(IEnumerable<NuGetFeed> feeds, string idPrefix,
      bool includePrerelease, CancellationToken cancellationToken)
    {
      cancellationToken.ThrowIfCancellationRequested();

      return (await feeds.Select(f =>
        IdStartsWithAsync(f, idPrefix, includePrerelease, cancellationToken)).ExecuteWithErrorLoggingAsync(myLogger))
        .SelectMany(r => r);
    }

    public async Task<IEnumerable<NuGetVersion>> VersionStartsWithAsync(IEnumerable<NuGetFeed> feeds, string packageId,
      string versionPrefix, bool includePrerelease, CancellationToken cancellationToken)
    {
      cancellationToken.ThrowIfCancellationRequested();

      return (await feeds.Select(f =>
        VersionStartsWithAsync(f, packageId, versionPrefix, includePrerelease, cancellationToken))
        .ExecuteWithErrorLoggingAsync(myLogger)).SelectMany(r => r);
    }

    private async Task<IEnumerable<string>> IdStartsWithAsync(NuGetFeed feed, string idPrefix, bool includePrerelease,
      CancellationToken cancellationToken)
    {
      cancellationToken.ThrowIfCancellationRequested();

      var ids = ValidateAndMaterializeResult(await myNuGetHost
        .Execute<AutoCompleteResource, IEnumerable<string>>
          (feed, resource => resource.IdStartsWith(idPrefix, includePrerelease, myNuGetHost.InternalNuGetLoggerAdapter, cancellationToken), null), feed);

      // Completion ids are recorded under the feed id and the prerelease flag; the prefix itself
      // is not passed to the cache.
      myCompletionRequestCache.AddPackageIds(feed.FeedId, includePrerelease, ids);
      
      return ids;
    }

    private async Task<IEnumerable<NuGetVersion>> VersionStartsWithAsync(NuGetFeed feed, string packageId,
      string versionPrefix, bool includePrerelease, CancellationToken cancellationToken)
    {
      cancellationToken.ThrowIfCancellationRequested();

      using var context = mySourceCacheContextProvider.Create();

      var versions = ValidateAndMaterializeResult(await myNuGetHost
        .Execute<AutoCompleteResource, IEnumerable<NuGetVersion>
        > (feed, resource => resource.VersionStartsWith(packageId, versionPrefix, includePrerelease, context, myNuGetHost.InternalNuGetLoggerAdapter, cancellationToken), null), feed);

      var filter = new SearchFilter(includePrerelease);
      // Versions are stored under the feed, the package id and a filter carrying only the
      // prerelease flag; the version prefix is not passed to the cache.
      myNuGetCache.SetVersions(feed, filter, packageId, versions);

      return versions;
    }
    
    
    /// <summary>
    /// Returns packages with transitive dependencies resolved
    /// </summary>
    /// <param name="feed">Source of packages</param>
    /// <param name="packages">A list of packages to resolve</param>
    /// <param name="cancellationToken">Cancels the ongoing request</param>
    /// <returns>List of packages resolved with dependencies and found source</returns>
    /// <exception cref="OperationCanceledException">Thrown when <paramref name="cancellationToken"/> is cancelled</exception>
    public async Task<IEnumerable<PackageDependencyInfo>> GetPackagesDependenciesAsync(
      NuGetFeed feed,
      IEnumerable<(PackageIdentity PackageIdentity, NuGetFramework TargetFramework)> packages,
      CancellationToken cancellationToken)
    {
      cancellationToken.ThrowIfCancellationRequested();

      List<PackageDependencyInfo> results = new();
      
      // One cache context is shared by every package resolved in the loop below.
      using var context = mySourceCacheContextProvider.Create();

      // Packages are resolved one at a time, each awaited before the next starts. A null result is
      // skipped here rather than thrown, so the returned list can be shorter than the input.
      foreach ((var packageIdentity, var targetFramework) in packages)
      {
        var packageDependencyInfo = await myNuGetHost
          .Execute<DependencyInfoResource, SourcePackageDependencyInfo?>
            (feed, resource => resource.ResolvePackage(packageIdentity, targetFramework, context,
              myNuGetHost.InternalNuGetLoggerAdapter, cancellationToken), null);

        if (packageDependencyInfo is not null)
        {
          results.Add(packageDependencyInfo);
        }
      }

      return results;
    }

    /// <summary>
    /// Throws NuGetResourceException with the feed's NativeSource when Execute returned null.
    /// Otherwise it copies the sequence into an array, so it is enumerated only once and callers
    /// and caches share the same materialized result.
    /// </summary>
    private static T[] ValidateAndMaterializeResult<T>([CanBeNull] IEnumerable<T> result, NuGetFeed feed)
      where T : class
    {
      if (result is null)
      {
        throw new NuGetResourceException(feed.NativeSource);
      }

      return result.ToArray();
    }
  }
}
