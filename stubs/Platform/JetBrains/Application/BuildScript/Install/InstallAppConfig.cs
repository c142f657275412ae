// Stand-in for the vendor build system's InstallAppConfig: the configuration file of a .NET
// Framework program that the installer lays down beside it.

namespace JetBrains.Application.BuildScript.Install
{
  public static class InstallAppConfig
  {
    public const string AppConfigFileName = "App.config";
  }
}
