// Stand-in for the vendor platform's NuGetAssemblyManager: the package that assemblies come from, found
// by their place in the global packages folder (<id>/<version>/...).
using System.Collections.Generic;
using System.Linq;
using JetBrains.ProjectModel.NuGet.Packaging;
using JetBrains.Util;

namespace JetBrains.ProjectModel.NuGet.PackageManagement
{
  [SolutionComponent]
  public class NuGetAssemblyManager
  {
    private readonly NuGetNupkgStorage myStorage;

    public NuGetAssemblyManager(NuGetNupkgStorage storage) { myStorage = storage; }

    /// <summary>The installed package that holds the first of the assemblies, with its folder; null if none does.</summary>
    public NuGetNupkg GetPackageFromAssemblyLocations(IList<VirtualFileSystemPath> assemblyLocations, out VirtualFileSystemPath installedLocation)
    {
      var package = assemblyLocations.Select(myStorage.FindNupkgContaining).FirstOrDefault(nupkg => nupkg != null);
      installedLocation = package?.InstallationDirectory;
      return package;
    }
  }
}
