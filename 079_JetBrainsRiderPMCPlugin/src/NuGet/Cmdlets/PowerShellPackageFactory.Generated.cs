using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;
using System.Xml.Schema;
using JetBrains.Annotations;
using JetBrains.Lifetimes;
using JetBrains.Util;
using JetBrains.Rider.PMC.Plugin.Model.PowerShell;
using JetBrains.Rider.PMC.Plugin.NuGet.Exceptions;
using JetBrains.Rider.PMC.Plugin.NuGet.Util;
using JetBrains.Rider.PMC.Plugin.Protocol;
using JetBrains.Rider.PMC.Plugin.Util.PowerShell;
using JetBrains.Rider.PMC.Plugin.Util.PowerShell.Cmdlets;
using NuGet.Packaging;
using NuGet.Protocol.Core.Types;
using NuGet.ProjectManagement;
using NuGet.ProjectManagement.Projects;
using NuGet.Versioning;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.NuGet.Configs;

namespace JetBrains.Rider.PMC.Plugin.NuGet.Cmdlets
{
  /// <summary>
  /// Turns NuGet metadata and package references into Rd models for console output. Versions are
  /// normalized strings, newest first.
  /// </summary>
  [SolutionComponent]
  public class PowerShellPackageFactory
  {
    private readonly ILogger _logger;
    private readonly NuGetResourceFacade _nuGetResourceFacade;
    private readonly NuGetConfigManager _nuGetConfigManager;

    public PowerShellPackageFactory(ILogger logger, NuGetResourceFacade nuGetResourceFacade, NuGetConfigManager nuGetConfigManager)
    {
      _logger = logger;
      _nuGetResourceFacade = nuGetResourceFacade;
      _nuGetConfigManager = nuGetConfigManager;
    }

    /// <summary>
    /// Gets a power shell package based on the given parameters.
    /// </summary>
    /// <param name="feeds">The package feeds.</param>
    /// <param name="packageIds">The package ids.</param>
    /// <param name="versionPrefix">The version prefix for filtering returned versions.</param>
    /// <param name="includePrerelease">A value indicating whether to include prerelease versions.</param>
    /// <param name="allVersions">A value indicating whether to get all the available versions for packages.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns>The packages based on the given parameters.</returns>
    /// <exception cref="NuGetProtocolException">The package was not found / the request failed.</exception>
    /// <exception cref="TaskCanceledException">Thrown when the client side task is canceled.</exception>
    public async Task<IEnumerable<RdPowerShellPackage>> GetPowerShellPackagesAsync([NotNull] IEnumerable<NuGetFeed> feeds,
    [NotNull] IEnumerable<string> packageIds, [NotNull] string versionPrefix, bool includePrerelease, bool allVersions, CancellationToken cancellationToken)
    {
      // One lookup per package id, each against the same feed set.
      return await TaskUtility.ExecuteWithErrorLoggingAsync(packageIds.Select(id =>
            GetPowerShellPackageAsync(feeds, id, versionPrefix, includePrerelease, allVersions, cancellationToken)), _logger);
    }

    /// <summary>
    /// Gets a power shell package based on the given search metadata.
    /// </summary>
    /// <param name="metadata">The package search metadata.</param>
    /// <param name="allVersions">A value indicating whether to get all the available versions for packages.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns>The package based on the given search metadata.</returns>
    /// <exception cref="NuGetProtocolException">The package was not found / the request failed.</exception>
    /// <exception cref="TaskCanceledException">Thrown when the client side task is canceled.</exception>
    public async Task<IEnumerable<RdPowerShellRemotePackage>> GetPowerShellRemotePackagesAsync(IEnumerable<IPackageSearchMetadata> metadata,
      bool allVersions, CancellationToken cancellationToken)
    {
      return await TaskUtility.ExecuteWithErrorLoggingAsync(metadata.Select(m =>
        GetPowerShellRemotePackageAsync(m, allVersions, cancellationToken)), _logger);
    }

    /// <summary>
    /// Gets a power shell installed package based on the given package references.
    /// </summary>
    /// <param name="dictionary">The package reference dictionary.</param>
    /// <param name="allVersions">A value indicating whether to get all the available versions for packages.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns>The packages based on the given package references.</returns>
    public List<RdPowerShellInstalledPackage> GetPowerShellInstalledPackages(Dictionary<NuGetProject, IEnumerable<PackageReference>> dictionary,
      bool allVersions, CancellationToken cancellationToken)
    {
      var result = new List<RdPowerShellInstalledPackage>();

      // Cancellation is checked once per project, not per reference, so one project's references
      // are always finished together.
      foreach (var (project, references) in dictionary)
      {
        cancellationToken.ThrowIfCancellationRequested();

        var projectName = project.GetMetadata<string>(NuGetProjectMetadataKeys.Name);

        FolderNuGetProject folderNuGetProject = null;
        FallbackPackagePathResolver packagePathResolver = null;

        // Integrated projects resolve install paths through the effective config's fallback
        // folders, and MSBuild projects through their packages folder. Any other project type
        // leaves both null, so its packages have no install path and no license URL.
        switch (project)
        {
          case INuGetIntegratedProject:
            packagePathResolver = _nuGetConfigManager.EffectiveConfig.Value.Valid.GetFallbackPathResolver();
            break;
          case MSBuildNuGetProject msBuildNuGetProject:
            folderNuGetProject = msBuildNuGetProject.FolderNuGetProject;
            break;
        }

        foreach (var packageReference in references)
        {
          string installPath = null;
          string licenseUrl = null;

          if (packagePathResolver is not null)
          {
            // GetPackageInfo returns null when no folder holds the package; installPath then stays
            // null and the license is skipped.
            var packageInfo = packagePathResolver.GetPackageInfo(packageReference.PackageIdentity.Id, packageReference.PackageIdentity.Version);
            installPath = packageInfo?.PathResolver.GetPackageFilePath(packageReference.PackageIdentity.Id, packageReference.PackageIdentity.Version);
          }
          else if (folderNuGetProject is not null)
          {
            installPath = folderNuGetProject.GetInstalledPackageFilePath(packageReference.PackageIdentity);
          }

          // A null or missing install path yields a null reader, and the null-conditional skips
          // the nuspec. Both reader and stream are disposed once the license is read.
          using (var reader = GetPackageReader(installPath))
          using (var nuspecStream = reader?.GetNuspec())
          {
            if (nuspecStream is not null)
            {
              var nuspecReader = new NuspecReader(nuspecStream);
              licenseUrl = nuspecReader.GetLicenseUrl();
            }
          }

          // Installed entries carry exactly one version, the installed one.
          result.Add(new RdPowerShellInstalledPackage(
            projectName,
            packageReference.PackageIdentity.Id,
            new List<string> { packageReference.PackageIdentity.Version.ToNormalizedString() },
            allVersions,
            licenseUrl));
        }
      }

      return result;
    }

    /// <summary>
    /// Gets a power shell update package based on the given search metadata and version.
    /// </summary>
    /// <param name="metadata">The package search metadata.</param>
    /// <param name="version">The installed version.</param>
    /// <param name="project">The project.</param>
    /// <param name="allVersions">A value indicating whether to get all the available versions for packages.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns>The package based on the given search metadata and version.</returns>
    /// <exception cref="NuGetProtocolException">The package was not found / the request failed.</exception>
    /// <exception cref="TaskCanceledException">Thrown when the client side task is canceled.</exception>
    public async Task<RdPowerShellUpdatePackage> GetPowerShellUpdatePackageAsync(IPackageSearchMetadata metadata,
      NuGetVersion version, NuGetProject project, bool allVersions, CancellationToken cancellationToken)
    {
      cancellationToken.ThrowIfCancellationRequested();

      // Only versions strictly above the installed one are kept, newest first. For example,
      // installed 2.0.0 with feed versions 1.5.0, 2.0.0, 2.1.0 and 3.0.0 gives ["3.0.0", "2.1.0"].
      // The list is empty when the package is up to date.
      var versions = (await metadata.GetVersionsAsync()).Select(v => v.Version).OrderByDescending(v => v)
        .Where(v => v > version).Select(v => v.ToNormalizedString()).ToList();
      
      return new RdPowerShellUpdatePackage(metadata.Description, project.GetMetadata<string>(NuGetProjectMetadataKeys.Name),
        metadata.Identity.Id, versions, allVersions, metadata.LicenseUrl?.AbsoluteUri);
    }

    /// <summary>
    /// Gets a power shell package based on the given parameters.
    /// </summary>
    /// <param name="feeds">The package feeds.</param>
    /// <param name="packageId">The package id.</param>
    /// <param name="versionPrefix">The version prefix for filtering returned versions.</param>
    /// <param name="includePrerelease">A value indicating whether to include prerelease versions.</param>
    /// <param name="allVersions">A value indicating whether to get all the available versions for packages.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns>The package based on the given parameters.</returns>
    /// <exception cref="NuGetProtocolException">The package was not found / the request failed.</exception>
    /// <exception cref="TaskCanceledException">Thrown when the client side task is canceled.</exception>
    public async Task<RdPowerShellPackage> GetPowerShellPackageAsync(IEnumerable<NuGetFeed> feeds,
      string packageId, [NotNull] string versionPrefix, bool includePrerelease, bool allVersions, CancellationToken cancellationToken)
    {
      // Several feeds can report the same version, so duplicates are removed before sorting. 1.0.0
      // from two feeds is listed once. The license is always null here.
      var versions = (await _nuGetResourceFacade.VersionStartsWithAsync(feeds, packageId, versionPrefix, includePrerelease, cancellationToken))
        .Distinct().OrderByDescending(v => v).Select(v => v.ToNormalizedString()).ToList();
      return new RdPowerShellPackage(packageId, versions, allVersions, null);
    }

    public async Task<RdPowerShellRemotePackage> GetPowerShellRemotePackageAsync(IPackageSearchMetadata metadata,
      bool allVersions, CancellationToken cancellationToken)
    {
      cancellationToken.ThrowIfCancellationRequested();

      var versions = (await metadata.GetVersionsAsync()).Select(v => v.Version).OrderByDescending(v => v)
        .Select(v => v.ToNormalizedString()).ToList();
      // All versions are listed without filtering. The license URL is absolute or null.
      return new RdPowerShellRemotePackage(metadata.Description, metadata.Identity.Id, versions, allVersions, metadata.LicenseUrl?.AbsoluteUri);
    }

    [CanBeNull]
    private static PackageArchiveReader GetPackageReader([CanBeNull] string installPath)
    {
      if (installPath == null)
      {
        return null;
      }

      var file = new FileInfo(installPath);
      if (!file.Exists)
      {
        return null;
      }

      // The reader takes the file stream. The caller disposes the reader.
      return new PackageArchiveReader(file.OpenRead());
    }
  }
}
