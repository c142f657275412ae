// Stand-in for NuGet's PowerShellScripts: the names of the PowerShell scripts a package can carry.
namespace NuGet.PackageManagement
{
  public static class PowerShellScripts
  {
    public const string Install = "install.ps1";
    public const string Uninstall = "uninstall.ps1";
    public const string Init = "init.ps1";
  }
}
