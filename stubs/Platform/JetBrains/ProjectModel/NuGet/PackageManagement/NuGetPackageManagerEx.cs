// Stand-in for the vendor platform's previews of package operations on NuGet's package manager,
// with the IDE's feeds and a lifetime. Updating one package previews an update of each of the
// projects that hold it at another version, to the version asked for, else to the newest that the
// primary feeds hold (a prerelease where the context allows). Working out the other actions needs
// NuGet's package-management engine, which no registry serves, so those previews refuse.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel.NuGet.Configs;
using JetBrains.ProjectModel.NuGet.Operations;
using NuGet.Common;
using NuGet.PackageManagement;
using NuGet.Packaging.Core;
using NuGet.ProjectManagement;
using NuGet.Protocol.Core.Types;
using NuGet.Versioning;

namespace JetBrains.ProjectModel.NuGet.PackageManagement
{
  public static class NuGetPackageManagerEx
  {
    public static Task<IEnumerable<NuGetProjectAction>> PreviewInstallPackageAsync(this NuGetPackageManager manager, NuGetProject project, string packageId,
      ResolutionContext resolutionContext, INuGetProjectContext projectContext, NuGetFeed[] primaryFeeds, NuGetFeed[] secondaryFeeds, Lifetime lifetime) =>
      throw NuGetOperator.NoEngine($"install {packageId}");

    public static Task<IEnumerable<NuGetProjectAction>> PreviewInstallPackageAsync(this NuGetPackageManager manager, NuGetProject project, PackageIdentity package,
      ResolutionContext resolutionContext, INuGetProjectContext projectContext, NuGetFeed[] primaryFeeds, NuGetFeed[] secondaryFeeds, Lifetime lifetime) =>
      throw NuGetOperator.NoEngine($"install {package}");

    public static Task<IEnumerable<NuGetProjectAction>> PreviewUninstallPackageAsync(this NuGetPackageManager manager, NuGetProject project, string packageId,
      UninstallationContext uninstallationContext, INuGetProjectContext projectContext, Lifetime lifetime) =>
      throw NuGetOperator.NoEngine($"uninstall {packageId}");

    public static Task<IEnumerable<NuGetProjectAction>> PreviewUpdatePackagesAsync(this NuGetPackageManager manager, IEnumerable<NuGetProject> projects,
      ResolutionContext resolutionContext, INuGetProjectContext projectContext, NuGetFeed[] primaryFeeds, NuGetFeed[] secondaryFeeds, Lifetime lifetime) =>
      throw NuGetOperator.NoEngine("update the packages");

    public static async Task<IEnumerable<NuGetProjectAction>> PreviewUpdatePackagesAsync(this NuGetPackageManager manager, string packageId, IEnumerable<NuGetProject> projects,
      ResolutionContext resolutionContext, INuGetProjectContext projectContext, NuGetFeed[] primaryFeeds, NuGetFeed[] secondaryFeeds, Lifetime lifetime)
    {
      var versions = new List<NuGetVersion>();
      using var cache = new SourceCacheContext();
      foreach (var feed in primaryFeeds)
      {
        var finder = await manager.SourceRepositoryProvider.CreateRepository(feed.NativeSource).GetResourceAsync<FindPackageByIdResource>(lifetime);
        if (finder != null) versions.AddRange(await finder.GetAllVersionsAsync(packageId, cache, NullLogger.Instance, lifetime));
      }
      var newest = versions.Where(v => resolutionContext.IncludePrerelease || !v.IsPrerelease).Max() ??
                   throw new InvalidOperationException($"Unable to find package '{packageId}' in the package sources.");
      return await manager.PreviewUpdatePackagesAsync(new PackageIdentity(packageId, newest), projects, resolutionContext, projectContext, primaryFeeds, secondaryFeeds, lifetime);
    }

    public static async Task<IEnumerable<NuGetProjectAction>> PreviewUpdatePackagesAsync(this NuGetPackageManager manager, PackageIdentity package, IEnumerable<NuGetProject> projects,
      ResolutionContext resolutionContext, INuGetProjectContext projectContext, NuGetFeed[] primaryFeeds, NuGetFeed[] secondaryFeeds, Lifetime lifetime)
    {
      var actions = new List<NuGetProjectAction>();
      foreach (var project in projects)
        if ((await project.GetInstalledPackagesAsync(lifetime)).Any(r =>
              string.Equals(r.PackageIdentity.Id, package.Id, StringComparison.OrdinalIgnoreCase) && r.PackageIdentity.Version != package.Version))
          actions.Add(new NuGetProjectAction(package, NuGetProjectActionType.Update, project));
      return actions;
    }
  }
}
