using System;
using System.Collections.Concurrent;
using JetBrains.Application.Parts;
using JetBrains.Application.Threading;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.NuGet.Packaging;
using JetBrains.Rider.Backend.Env;
using JetBrains.Util;
using NuGet.Packaging;
using NuGet.Packaging.Core;

namespace JetBrains.Rider.Backend.Features.NuGet
{
  [SolutionComponent(Instantiation.DemandAnyThreadSafe)]
  public class NuGetLocalLegalInfoProvider
  {
    private NuGetNupkgStorage myNupkgStorage;
    private IShellLocks myLocks;
    
    private readonly ConcurrentDictionary<PackageIdentity, NuGetNuspecLegalInfo> myCache;
    
    public NuGetLocalLegalInfoProvider(
      NuGetNupkgStorage nupkgStorage,
      IShellLocks locks)
    {
      myNupkgStorage = nupkgStorage;
      myLocks = locks;
      // PackageIdentityComparer.Default makes two separate identity instances with the same id and
      // version find the same entry.
      myCache = new ConcurrentDictionary<PackageIdentity, NuGetNuspecLegalInfo>(PackageIdentityComparer.Default);
    }

    public NuGetNuspecLegalInfo TryGetLegalInfo(PackageIdentity identity)
    {
      if (myCache.TryGetValue(identity, out var cached))
      {
        return cached;
      }
      
      // The thread assertion comes after the cache lookup, so cached hits may be served on any
      // thread while archive reads stay off the main thread.
      myLocks.AssertNonMainThread();
      var legalInfo = ReadNuspecLegalInfo(identity);
      if (legalInfo != null)
      {
        // This is a benign race condition - we can have concurrent updates to the cache, but as this entry is immutable
        // we can just overwrite the cache.
        myCache[identity] = legalInfo;
      }
      return legalInfo;
    }

    private NuGetNuspecLegalInfo? ReadNuspecLegalInfo(PackageIdentity identity)
    {
      var nupkg = myNupkgStorage.GetNupkg(identity);
      return nupkg == null || !nupkg.Exists
        ? null
        : ReadNuspecLegalInfo(nupkg.NupkgPath);
    }

    private static NuGetNuspecLegalInfo? ReadNuspecLegalInfo(VirtualFileSystemPath nupkgPath)
    {
      try
      {
        using var reader = new PackageArchiveReader(nupkgPath.FileAccessPath);
        var nuspec = reader.NuspecReader;

        var licenseMetadata = nuspec.GetLicenseMetadata();
        // Only an expression-type license gives an embedded license string; any other license type
        // yields null here, though the full metadata is still passed to the result.
        var embeddedLicense = licenseMetadata is { Type: LicenseType.Expression } ? NullIfEmpty(licenseMetadata.License)
          : null;
        var licenseUrl = NullIfEmpty(nuspec.GetLicenseUrl());

        // A license URL that does not parse as an absolute URI, such as a relative path, leaves
        // the location null instead of failing.
        var licenseLocation = licenseUrl != null && Uri.TryCreate(licenseUrl, UriKind.Absolute, out var uri)
          ? uri
          : null;

        return new NuGetNuspecLegalInfo(nupkgPath, embeddedLicense, licenseLocation, licenseMetadata,
          NullIfEmpty(nuspec.GetCopyright()),
          NullIfEmpty(nuspec.GetAuthors()),
          NullIfEmpty(nuspec.GetProjectUrl()));
      }
      catch (Exception)
      {
        // Any exception while opening or parsing the archive turns into null, so a corrupt package
        // is simply not cached.
        return null;
      }
    }

    /// <summary>
    /// Both null and "" collapse to null, so consumers check for a single absent value.
    /// </summary>
    private static string? NullIfEmpty(string? value) => value.IsNullOrEmpty() ? null : value;
  }
}
