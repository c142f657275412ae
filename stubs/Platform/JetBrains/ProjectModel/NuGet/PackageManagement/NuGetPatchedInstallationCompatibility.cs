// Stand-in for the vendor platform's NuGetPatchedInstallationCompatibility: the IDE's checks of
// whether a package may be installed into a project, handed to NuGet's package manager.
using NuGet.PackageManagement;

namespace JetBrains.ProjectModel.NuGet.PackageManagement
{
  public sealed class NuGetPatchedInstallationCompatibility : IInstallationCompatibility
  {
    public static readonly NuGetPatchedInstallationCompatibility Instance = new NuGetPatchedInstallationCompatibility();

    private NuGetPatchedInstallationCompatibility() { }
  }
}
