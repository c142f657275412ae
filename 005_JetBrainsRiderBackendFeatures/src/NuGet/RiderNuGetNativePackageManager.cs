/*
 * Installs NuGet packages into a project on request, by building a resolution context from the
 * configured dependency behavior and handing it to the NuGet operator. The operator also receives
 * the feed context taken from the searcher. There are three ways in: an explicit version, the
 * latest available version, or a package that the assembly manager matches to a set of assembly
 * files. Each of them allows incompatible packages and sets no version constraints, and the
 * manager reports itself as always available.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.NuGet.Operations;
using JetBrains.ProjectModel.NuGet.Options;
using JetBrains.ProjectModel.NuGet.PackageManagement;
using JetBrains.ProjectModel.NuGet.Searching;
using JetBrains.Util;
using NuGet.PackageManagement;
using NuGet.Packaging.Core;
using NuGet.Versioning;

namespace JetBrains.Rider.Backend.Features.NuGet
{
  [SolutionComponent]
  public class RiderNuGetNativePackageManager : NuGetNativePackageManager
  {
    private readonly NuGetOperator myNuGetOperator;
    private readonly NuGetOptionsProvider myOptions;
    private readonly NuGetSearcher mySearcher;
    private readonly NuGetAssemblyManager myAssemblyManager;


    /// <summary>
    /// The constructor only stores its collaborators; each install method reads the options and the
    /// searcher again on every call, so setting changes take effect on the next install.
    /// </summary>
    public RiderNuGetNativePackageManager(NuGetOperator nuGetOperator,
      NuGetOptionsProvider options,
      NuGetSearcher searcher,
      NuGetAssemblyManager assemblyManager)
    {
      myNuGetOperator = nuGetOperator;
      myOptions = options;
      mySearcher = searcher;
      myAssemblyManager = assemblyManager;
    }


    public override bool IsAvailable => true;


    public override Task InstallPackage(IProject project, string packageId, string version)
    {
      var resolutionContext = NuGetResolutionContextFactory.Create(myOptions.DependencyBehavior.Value,
        allowPrerelease: true, // doesn't matter, package version is defined explicitly
        includeIncompatible: true, // explicit user command (from package feed window)
        versionConstraints: VersionConstraints.None);
      // NuGetVersion.Parse throws on a string that is not a valid NuGet version; for example,
      // "13.0.1" with id "Foo" gives the exact identity Foo 13.0.1, which is why the prerelease
      // flag above has no effect.
      var packageIdentity = new PackageIdentity(packageId, NuGetVersion.Parse(version));
      var feedContext = mySearcher.GetFeedContext();
      return myNuGetOperator.InstallAsync(project, packageIdentity, resolutionContext, feedContext);
    }


    /// <summary>
    /// Which version counts as latest is left to the operator; prerelease decides whether
    /// prerelease versions may be chosen, and it defaults to stable only.
    /// </summary>
    public override Task InstallLatestPackage(IProject project, string packageId, bool prerelease = false)
    {
      var resolutionContext = NuGetResolutionContextFactory.Create(myOptions.DependencyBehavior.Value,
        allowPrerelease: prerelease,
        includeIncompatible: true, // explicit user command (from package feed window)
        versionConstraints: VersionConstraints.None);
      var feedContext = mySearcher.GetFeedContext();
      return myNuGetOperator.InstallLatestAsync(project, packageId, resolutionContext, feedContext);
    }


    public override bool InstallNuGetPackageFromAssemblyFiles([NotNull] IList<VirtualFileSystemPath> assemblyLocations,
      IProject project, out VirtualFileSystemPath installedLocation)
    {
      // installedLocation is set by the assembly manager on this call, so the out value comes from
      // it even when false is returned.
      var package = myAssemblyManager.GetPackageFromAssemblyLocations(assemblyLocations, out installedLocation);
      if (package == null)
        return false;
      var resolutionContext = NuGetResolutionContextFactory.Create(myOptions.DependencyBehavior.Value,
        allowPrerelease: true,
        includeIncompatible: true, // explicit user command
        versionConstraints: VersionConstraints.None);
      var feedContext = mySearcher.GetFeedContext();
      myNuGetOperator.InstallAsync(project, package.PackageIdentity, resolutionContext, feedContext);
      // True means a package matched the assemblies and its install was passed to the operator;
      // the install task itself is not returned to the caller.
      return true;
    }
  }
}
