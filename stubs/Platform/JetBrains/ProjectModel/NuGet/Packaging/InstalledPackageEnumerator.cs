// Stand-in for the vendor platform's InstalledPackageEnumerator: the packages installed in the
// solution's NuGet projects (each package once), found in the package folders of the solution's
// NuGet configuration; a package that is not on disk is left out.
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.ProjectModel.NuGet.Configs;
using JetBrains.ProjectModel.NuGet.PackageManagement;
using NuGet.Packaging;
using NuGet.ProjectManagement;

namespace JetBrains.ProjectModel.NuGet.Packaging
{
  [SolutionComponent]
  public class InstalledPackageEnumerator
  {
    private readonly NuGetSolutionManager mySolutionManager;
    private readonly NuGetConfigManager myConfigManager;

    public InstalledPackageEnumerator(NuGetSolutionManager solutionManager, NuGetConfigManager configManager)
    {
      mySolutionManager = solutionManager;
      myConfigManager = configManager;
    }

    public async Task<IEnumerable<PackageItem>> EnumeratePackagesAsync(CancellationToken cancellationToken) =>
      await EnumeratePackagesAsync((await mySolutionManager.GetNuGetProjectsAsync()).ToList(), cancellationToken);

    public async Task<IEnumerable<PackageItem>> EnumeratePackagesAsync(List<NuGetProject> projects, CancellationToken cancellationToken)
    {
      var pathContext = myConfigManager.EffectiveConfig.Value.Valid.GetPathContextSafe();
      var resolver = new FallbackPackagePathResolver(pathContext.UserPackageFolder, pathContext.FallbackPackageFolders);
      var packages = new List<PackageItem>();
      foreach (var project in projects)
      {
        foreach (var reference in await project.GetInstalledPackagesAsync(cancellationToken))
        {
          if (packages.Any(p => p.Identity.Equals(reference.PackageIdentity))) continue;
          var installPath = resolver.GetPackageDirectory(reference.PackageIdentity.Id, reference.PackageIdentity.Version);
          if (installPath != null) packages.Add(new PackageItem(reference.PackageIdentity, installPath));
        }
      }
      return packages;
    }
  }
}
