// Stand-in for the vendor platform's NuGetSmartMetadata: a package as the search lists it, with its
// versions installed in the solution, those installed through other packages and those the feeds
// offer.
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.ProjectModel.NuGet.Licenses;
using JetBrains.Util;
using NuGet.Versioning;

namespace JetBrains.ProjectModel.NuGet.Searching
{
  public sealed class NuGetSmartMetadata
  {
    public NuGetSmartMetadata(string id, FileSystemPath iconPath, bool prefixReserved, IReadOnlyList<NuGetVersion> installedVersions,
      IReadOnlyList<NuGetImplicitVersion> implicitlyInstalledVersions, IReadOnlyList<NuGetRemoteVersion> availableVersions, long? totalDownloads,
      bool autoReferenced, IReadOnlyList<NuGetLicenseLabel> licenses, Uri projectUri)
    {
      Id = id;
      IconPath = iconPath;
      PrefixReserved = prefixReserved;
      InstalledVersions = installedVersions;
      ImplicitlyInstalledVersions = implicitlyInstalledVersions;
      AvailableVersions = availableVersions;
      TotalDownloads = totalDownloads;
      AutoReferenced = autoReferenced;
      Licenses = licenses;
      ProjectUri = projectUri;
    }

    public string Id { get; }
    public FileSystemPath IconPath { get; }
    public bool PrefixReserved { get; }
    public IReadOnlyList<NuGetVersion> InstalledVersions { get; }
    public IReadOnlyList<NuGetImplicitVersion> ImplicitlyInstalledVersions { get; }
    public IReadOnlyList<NuGetRemoteVersion> AvailableVersions { get; }
    public long? TotalDownloads { get; }
    public bool AutoReferenced { get; }
    public IReadOnlyList<NuGetLicenseLabel> Licenses { get; }
    public Uri ProjectUri { get; }

    /// <summary>A package downloaded more than ten million times.</summary>
    public bool IsSuperPopular => TotalDownloads > 10_000_000;

    public long? GetTotalDownloads() => TotalDownloads;

    /// <summary>Whether a feed offers a version above each installed one.</summary>
    public bool CanBeUpdated() => InstalledVersions.Count > 0 && AvailableVersions.Any(available => InstalledVersions.Any(installed => available.Version > installed));
  }
}
