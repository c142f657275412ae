// Stand-in for the vendor platform's NuGetNativePackageManager: installs packages into projects for
// other features (a quick-fix that references a package, say).
using System.Collections.Generic;
using System.Threading.Tasks;
using JetBrains.Util;

namespace JetBrains.ProjectModel.NuGet.PackageManagement
{
  public abstract class NuGetNativePackageManager
  {
    public abstract bool IsAvailable { get; }
    public abstract Task InstallPackage(IProject project, string packageId, string version);
    public abstract Task InstallLatestPackage(IProject project, string packageId, bool prerelease = false);
    public abstract bool InstallNuGetPackageFromAssemblyFiles(IList<VirtualFileSystemPath> assemblyLocations, IProject project, out VirtualFileSystemPath installedLocation);
  }
}
