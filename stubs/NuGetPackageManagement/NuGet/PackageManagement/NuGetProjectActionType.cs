// Stand-in for NuGet's NuGetProjectActionType: whether an action installs or uninstalls a package.
namespace NuGet.PackageManagement
{
  public enum NuGetProjectActionType
  {
    Install,
    Uninstall,
    Update
  }
}
