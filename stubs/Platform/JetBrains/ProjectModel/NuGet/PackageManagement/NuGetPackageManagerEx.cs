// Stand-in for the vendor platform's previews of package operations on NuGet's package manager,
// with the IDE's feeds and a lifetime. Working out the actions needs NuGet's package-management
// engine, which no registry serves, so the previews refuse.
using System.Collections.Generic;
using System.Threading.Tasks;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel.NuGet.Configs;
using JetBrains.ProjectModel.NuGet.Operations;
using NuGet.PackageManagement;
using NuGet.Packaging.Core;
using NuGet.ProjectManagement;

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

    public static Task<IEnumerable<NuGetProjectAction>> PreviewUpdatePackagesAsync(this NuGetPackageManager manager, string packageId, IEnumerable<NuGetProject> projects,
      ResolutionContext resolutionContext, INuGetProjectContext projectContext, NuGetFeed[] primaryFeeds, NuGetFeed[] secondaryFeeds, Lifetime lifetime) =>
      throw NuGetOperator.NoEngine($"update {packageId}");

    public static Task<IEnumerable<NuGetProjectAction>> PreviewUpdatePackagesAsync(this NuGetPackageManager manager, PackageIdentity package, IEnumerable<NuGetProject> projects,
      ResolutionContext resolutionContext, INuGetProjectContext projectContext, NuGetFeed[] primaryFeeds, NuGetFeed[] secondaryFeeds, Lifetime lifetime) =>
      throw NuGetOperator.NoEngine($"update {package}");
  }
}
