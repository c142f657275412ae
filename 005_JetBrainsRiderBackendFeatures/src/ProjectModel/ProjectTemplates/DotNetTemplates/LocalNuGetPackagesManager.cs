/*
 * Manages NuGet template packages for the template engine. It lists the .nupkg files under the
 * "packages" folder of the template engine source, asks the configured NuGet v3 feed which
 * versions of a package id exist, picks a latest version, and downloads a chosen version into that
 * folder. Server results are cached per id in one concurrent dictionary, which the listing,
 * latest-version and install paths share. The first query for an id fills the entry, and nothing
 * in this class removes it. Results are wrapped as RdNuGetSuccess or RdNuGetFail, and several
 * paths rethrow cancellation instead of wrapping it.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Lifetimes;
using JetBrains.ProjectTemplates.Core.DotNetTemplates;
using JetBrains.Rider.Model;
using JetBrains.MelbeTra.Host.Common.Rd;
using JetBrains.Threading;
using JetBrains.Util;
using JetBrains.Util.Logging;
using NuGet.Common;
using NuGet.Configuration;
using NuGet.Frameworks;
using NuGet.Packaging;
using NuGet.Protocol;
using NuGet.Protocol.Core.Types;
using NuGet.Versioning;

namespace JetBrains.Rider.Backend.Features.ProjectModel.ProjectTemplates.DotNetTemplates
{
  [ShellComponent]
  public class LocalNuGetPackagesManager
  {
    /// <summary>
    /// Keyed by the package id exactly as callers pass it, with the default case-sensitive string
    /// comparer, so "Foo" and "foo" get separate entries. Each list is sorted highest version
    /// first.
    /// </summary>
    private readonly ConcurrentDictionary<string, List<IPackageSearchMetadata>> myCachedPackagesPerId;
    
    private DotNetTemplateSourceProvider myDotNetTemplateSourceProvider;
    private DotNetNuGetFeedProvider myDotNetNuGetFeedProvider;

    public LocalNuGetPackagesManager(DotNetTemplateSourceProvider dotNetTemplateSourceProvider, DotNetNuGetFeedProvider dotNetNuGetFeedProvider)
    {
      myDotNetTemplateSourceProvider = dotNetTemplateSourceProvider;
      myDotNetNuGetFeedProvider = dotNetNuGetFeedProvider;
      myCachedPackagesPerId = new ConcurrentDictionary<string, List<IPackageSearchMetadata>>();
    }

    private readonly JetBrains.Util.ILogger myLogger = Logger.GetLogger<LocalNuGetPackagesManager>();
    
    public Task<RdNuGetResponseWrapper> InstallNuGetPackageAsync(Lifetime lifetime, RdNuGetPackageInfo packageId)
    {
      return InstallNuGetPackageAsync(lifetime, packageId, myDotNetNuGetFeedProvider.FeedPackageSource);
    }

    /// <summary>
    /// Returns every version of the id that the feed knows, as protocol items in the cached order,
    /// highest version first.
    /// </summary>
    public Task<RdNuGetResponseWrapper> GetAllPackageInfosFromServerAsync(Lifetime lifetime, string packageId)
    {
      return GetPackagesFromNuGetServerByIdAsync(lifetime, packageId, myDotNetNuGetFeedProvider.FeedPackageSource);
    }

    private async Task<RdNuGetResponseWrapper> GetPackagesFromNuGetServerByIdAsync(Lifetime lifetime, string packageId,
      PackageSource packageSource)
    {
      try
      {
        myLogger.Info("Going to get package infos from server");
        var packages = await GetPackagesFromNuGetServerAsync(lifetime, packageId, packageSource);
        return new RdNuGetSuccess(new RdNuGetPackagesFromFeed(ConstructProtocolItems(packages)));
      }
      catch (Exception e)
      {
        // Cancellation propagates to the caller instead of becoming an RdNuGetFail response.
        if (e.IsOperationCanceled())
          throw;
        return new RdNuGetFail(e.Message);
      }
    }

    public RdNuGetResponseWrapper GetInstalledPackageById(string packageId)
    {
      try
      {
        var browseRootFolder = myDotNetTemplateSourceProvider.GetTemplateEngineSource().Combine("packages");
        // The scan is recursive and reads ids from each archive's nuspec, and ids are matched
        // case-insensitively.
        var unsortedPackageInfos = GetPackagesFromDirectory(browseRootFolder.FullPath)
          .Where(pi => string.Equals(pi.Id, packageId, StringComparison.OrdinalIgnoreCase)).ToList();
        // Versions are compared as plain strings in ordinal order. For example, "9.0.0" sorts
        // after "10.0.0", because '9' is greater than '1'.
        var sortedPackageInfos = EnumerableExJet.Sort(unsortedPackageInfos, (pi1, pi2) => String.Compare(pi1.Version, pi2.Version, StringComparison.Ordinal));
        // When no installed package matches, LastOrDefault yields null, and the success response
        // carries a null package.
        return new RdNuGetSuccess(new RdNuGetInstalledPackage(sortedPackageInfos.LastOrDefault()));
      }
      catch (Exception ex)
      {
        myLogger.Error(ex);
        return new RdNuGetFail(ex.Message);
      }
    }
    
    /// <summary>
    /// The task result is null when the cached list is null or empty, not an RdNuGetFail.
    /// </summary>
    [ItemCanBeNull]
    public Task<RdNuGetResponseWrapper> GetLatestVersionOfPackageAsync(Lifetime lifetime, string packageId)
    {
      return GetLatestVersionOfPackageByIdAsync(lifetime, packageId, myDotNetNuGetFeedProvider.FeedPackageSource);
    }

    private async Task<RdNuGetResponseWrapper> GetLatestVersionOfPackageByIdAsync(Lifetime lifetime, string packageId,
      PackageSource packageSource)
    {
      try
      {
        // The fetch below stores its result in the cache. The one exception is a null answer from
        // the feed, which is never cached.
        if (myCachedPackagesPerId.IsEmpty || !myCachedPackagesPerId.ContainsKey(packageId))
        {
          myLogger.Info("Going to get latest version of package infos from server");
          await GetPackagesFromNuGetServerAsync(lifetime, packageId, packageSource);
        }

        // The indexer throws KeyNotFoundException if the fetch stored nothing. The catch below
        // turns that into an RdNuGetFail.
        var packages = myCachedPackagesPerId[packageId];

        if (packages == null)
        {
          myLogger.Error($"No cached templates were found for {packageId}");
          return null;
        }
        
        // Drops versions that NuGet flags as SemVer 2.0.0, such as those with build metadata or
        // dotted prerelease labels. Because the list is highest first, the first remaining item is
        // the highest such version. For example, [2.0.0-preview.1, 1.5.0] gives 1.5.0.
        var filteredPackages = packages.Where(it => !it.Identity.Version.IsSemVer2).ToList();

        // If every version is SemVer 2.0.0, the highest version overall is used instead. An empty
        // list yields null.
        if (filteredPackages.IsEmpty())
        {
          var lastPackage = packages.FirstOrDefault();
          if(lastPackage == null)
          {
            myLogger.Error($"No preview package found for {packageId}");
            return null;
          }
          return new RdNuGetSuccess(new RdNuGetPackageInfo(lastPackage.Identity.Id, lastPackage.Identity.Version.OriginalVersion ?? string.Empty));
        }
        var firstPackage = filteredPackages.First();
        return new RdNuGetSuccess(new RdNuGetPackageInfo(firstPackage.Identity.Id, firstPackage.Identity.Version.OriginalVersion ?? string.Empty));
      }
      catch (Exception ex)
      {
        myLogger.Error(ex);
        return new RdNuGetFail(ex.Message);
      }
    }

    private async Task<RdNuGetResponseWrapper> InstallNuGetPackageAsync(Lifetime lifetime, RdNuGetPackageInfo packageInfo, PackageSource packageSource)
    {
      var cachePath = myDotNetTemplateSourceProvider.GetTemplateEngineSource();
      // The installed file name is built from the requested id and version, for example
      // "packages/Foo.1.2.0.nupkg".
      var resultPackagePath = cachePath.Combine("packages").Combine($"{packageInfo.Id}.{packageInfo.Version}.nupkg").ToNativeFileSystemPath();
      
      // Taken before the download so the list holds only the copies that were installed earlier.
      // Only packages whose id equals the requested id are matched.
      var packagesWithTheSameIdsInstalled = GetPackagesFromDirectory(cachePath.Combine("packages").FullPath)
        .Where(pi => string.Equals(pi.Id, packageInfo.Id, StringComparison.OrdinalIgnoreCase)).ToList();

      // Disposing this definition when the method returns ends the lifetime that the temporary
      // download folder is tied to.
      using var lifetimeDefinition = Lifetime.Define();

      var temporaryFolder = FileSystemDefinition.CreateTemporaryDirectory(lifetimeDefinition.Lifetime, cachePath.ToNativeFileSystemPath(), "");
      
      var pathToDownload = temporaryFolder.Combine($"{packageInfo.Id}.{packageInfo.Version}.nupkg");
      
      // Runs outside the try block, so a feed error or an unparsable version faults the returned
      // task instead of producing an RdNuGetFail.
      var packageMetadata = await GetPackageMetadataAsync(lifetime, packageInfo, packageSource);
      
      // Null means the cached feed list holds zero matches for the requested version, or more than
      // one.
      if (packageMetadata == null)
      {
        return new RdNuGetFail($"Package {packageInfo.Id} not found");
      }

      try
      {
        myLogger.Info("Start downloading pacage");
        await DownloadPackageAsync(lifetime, packageMetadata, pathToDownload.FullPath, packageSource);
        myLogger.Info($"Package download successfully to: {pathToDownload}");

        try
        {
          // If the move throws, the downloaded file is copied over the target instead. If the
          // downloaded file no longer exists, nothing is copied and the method still goes on to
          // report success.
          pathToDownload.Move(resultPackagePath);
        }
        catch (Exception e)
        {
          myLogger.Warn(e);
          if(pathToDownload.ExistsFile)
            pathToDownload.CopyFile(resultPackagePath, overwrite:true);
        }
        
        myLogger.Info($"Successfully move package from {pathToDownload} to {resultPackagePath}");

        // Old copies are deleted only after the new package is in place. A copy whose path is the
        // same as resultPackagePath is the freshly moved file and is kept.
        if (packagesWithTheSameIdsInstalled.Any())
        {
          foreach (var installedPackage in packagesWithTheSameIdsInstalled)
          {
            // Skips the file whose name equals the new package's name. Reinstalling 1.2.0 over
            // 1.2.0 therefore keeps it, while 1.1.0 is deleted.
            if (string.Equals($"{installedPackage.Id}.{installedPackage.Version}.nupkg", resultPackagePath.Name, StringComparison.OrdinalIgnoreCase))
              continue;
            // The uninstall call swallows every error except cancellation, so one failed delete
            // does not stop the remaining ones.
            UninstallPackageGlobally(installedPackage);
            myLogger.Info($"Deleted previous package: {installedPackage.Id}.{installedPackage.Version}.");
          }
        }
          

        // Success carries no payload for an install.
        return new RdNuGetSuccess(null);
      }
      catch (Exception e)
      {
        if (e.IsOperationCanceled())
          throw;
        myLogger.Error(e);
        return new RdNuGetFail(e.Message);
      }
    }

    /// <summary>
    /// Download nuget package .nupkg from nuget feed to packagePath
    /// </summary>
    private async Task DownloadPackageAsync(Lifetime lifetime,
      IPackageSearchMetadata package, string packagePath, PackageSource packageSource)
    {
      // Disposed in the finally block, whether the download succeeds or throws.
      var cache = new SourceCacheContext();

      try
      {
        var repository = Repository.Factory.GetCoreV3(packageSource);

        // The resource lookup gets CancellationToken.None, so the lifetime cannot cancel it. The
        // lifetime is passed only to the downloader and the copy.
        var downloadResource = await repository.GetResourceAsync<FindPackageByIdResource>(CancellationToken.None);
        myLogger.Info("finish getting resource");

        var packageDownloader = await downloadResource.GetPackageDownloaderAsync(package.Identity, cache,
          NullLogger.Instance, lifetime);
        
        await packageDownloader.CopyNupkgFileToAsync(packagePath, lifetime);
      }
      finally
      {
        cache.Dispose();  
      }
    }

    private void UninstallPackageGlobally(RdNuGetPackageInfo packageInfo)
    {
      try
      {
        var browseRootFolder = myDotNetTemplateSourceProvider.GetTemplateEngineSource().Combine("packages");
        myLogger.Info("Start UninstallPackageGloballyAsync");

        // Only a top-level file named "{Id}.{Version}.nupkg" is targeted. A package that the
        // recursive scan found in a subfolder, or under another name, only produces the warning
        // below.
        var pathForUninstall = browseRootFolder.Combine($"{packageInfo.Id}.{packageInfo.Version}.nupkg").ToNativeFileSystemPath();

        if (!pathForUninstall.ExistsFile)
        {
          myLogger.Warn($"Package {pathForUninstall} does not exist");
          return;
        }
        pathForUninstall.DeleteWithMoveAside();
      }
      catch (Exception e)
      {
        if (e.IsOperationCanceled())
          throw;
        myLogger.Error(e);
      }
    }
    
    /// <summary>
    /// Get all Packages packages from 'directoryPath' (recursively)
    /// </summary>
    private List<RdNuGetPackageInfo> GetPackagesFromDirectory(string directoryPath)
    {
      var result = new List<RdNuGetPackageInfo>();
      try
      {
        // A missing or unreadable directory throws here and is caught below, which returns an
        // empty list.
        var packagesPaths = Directory.GetFiles(directoryPath, "*.nupkg", SearchOption.AllDirectories);
        
        foreach (var packagePath in packagesPaths)
        {
          try
          {
            // An archive that cannot be read is logged and skipped, so one bad file does not hide
            // the rest.
            using var packageArchiveReader = new PackageArchiveReader(packagePath);
            var nuspecPackageInfo = packageArchiveReader.NuspecReader;
            result.Add(new RdNuGetPackageInfo(nuspecPackageInfo.GetId(), nuspecPackageInfo.GetVersion().ToString()));
          }
          catch (Exception e)
          {
            myLogger.Error(e);
          }
        }
        return result;
      }
      catch (Exception e)
      {
        myLogger.Error(e);
        return new List<RdNuGetPackageInfo>();
      }
    }

    /// <summary>
    /// Get all packages from nuget server for <paramref name="packageSource"/> feed
    /// </summary>
    /// <returns>List of packages</returns>
    private async Task<List<IPackageSearchMetadata>> GetPackagesFromNuGetServerAsync(Lifetime lifetime, string packageId,
      PackageSource packageSource)
    {
      // A cache hit returns the shared list instance itself, so callers must not modify it.
      if (myCachedPackagesPerId.TryGetValue(packageId, out var cachedPackages))
        return cachedPackages;
      
      using var cache = new SourceCacheContext();

      var packageMetadataResource = await Repository.Factory.GetCoreV3(packageSource).GetResourceAsync<PackageMetadataResource>(lifetime);

      // Asks for prerelease versions (true) and excludes unlisted ones (false).
      var preview = await packageMetadataResource.GetMetadataAsync(packageId, true, false, cache, NullLogger.Instance, lifetime);
      
      // A null answer is not cached, so the next call for this id queries the feed again.
      if (preview == null)
      {
        return new List<IPackageSearchMetadata>();
      }

      // Orders highest version first. The First/FirstOrDefault picks in
      // GetLatestVersionOfPackageByIdAsync depend on this order.
      var psmSorted =
        preview.Sort((psm1, psm2) =>
        {
          // Swapping the arguments gives descending order. For example, 1.0.0, 2.0.0-beta and
          // 1.5.0 become 2.0.0-beta, 1.5.0, 1.0.0.
          return psm2.Identity.Version.CompareTo(psm1.Identity.Version);
        });

      // TryAdd fails when a concurrent call cached this id first. This call still returns its own
      // list, while the cache keeps the other one.
      if(!myCachedPackagesPerId.TryAdd(packageId, psmSorted))
        myLogger.Info($"Failed to cache {psmSorted} values to {packageId} key");
      return psmSorted;
    }

    private List<RdNuGetPackageInfo> ConstructProtocolItems(List<IPackageSearchMetadata> packages)
    {
      // A null OriginalVersion becomes an empty string.
      return packages.Select(package =>
          new RdNuGetPackageInfo(package.Identity.Id, package.Identity.Version.OriginalVersion ?? string.Empty))
        .ToList();
    }

    [ItemCanBeNull]
    private async Task<IPackageSearchMetadata> GetPackageMetadataAsync(Lifetime lifetime,
      RdNuGetPackageInfo packageInfo, PackageSource packageSource)
    {
      var packages = await GetPackagesFromNuGetServerAsync(lifetime, packageInfo.Id, packageSource);

      // Parse throws on a malformed version string. That happens before the try block, so the
      // exception reaches the caller.
      var packageVersion = NuGetVersion.Parse(packageInfo.Version);
      try
      {
        // Single throws InvalidOperationException on zero matches or on more than one. Both cases
        // are logged with the match count and return null.
        return packages.Single(it => (SemanticVersion)it.Identity.Version == packageVersion);  
      }
      catch (InvalidOperationException)
      {
        myLogger.Error($"Found {packages.Count(it => (SemanticVersion) it.Identity.Version == packageVersion)} packages with version {packageVersion}");  
      }

      return null;
    }
  }
}
