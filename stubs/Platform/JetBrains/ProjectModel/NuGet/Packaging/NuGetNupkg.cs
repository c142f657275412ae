// Stand-in for the vendor platform's installed package: its folder in the global packages folder and
// its .nupkg file there.
using JetBrains.Util;
using NuGet.Packaging.Core;

namespace JetBrains.ProjectModel.NuGet.Packaging
{
  public sealed class NuGetNupkg
  {
    public NuGetNupkg(PackageIdentity packageIdentity, VirtualFileSystemPath installationDirectory, VirtualFileSystemPath nupkgPath)
    {
      PackageIdentity = packageIdentity;
      InstallationDirectory = installationDirectory;
      NupkgPath = nupkgPath;
    }

    public PackageIdentity PackageIdentity { get; }
    public VirtualFileSystemPath InstallationDirectory { get; }
    public VirtualFileSystemPath NupkgPath { get; }
    public bool Exists => NupkgPath.ExistsFile;
  }
}
