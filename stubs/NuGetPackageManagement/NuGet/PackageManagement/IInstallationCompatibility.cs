// Stand-in for NuGet's IInstallationCompatibility: whether a package may be installed into a project.
namespace NuGet.PackageManagement
{
  public interface IInstallationCompatibility
  {
  }
}
