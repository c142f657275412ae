// Stand-in for the vendor platform's AspNetCoreSettingsReader: the settings of an ASP.NET Core
// application that IIS Express runs through the ASP.NET Core module: its pool, id, folder, launcher
// with arguments, ports and URL, authentication and hosting model.
using JetBrains.Util;

namespace JetBrains.ProjectModel.Properties.WebSite.AspNetCore
{
  public sealed class AspNetCoreSettingsReader
  {
    public AspNetCoreSettingsReader(string applicationPoolName, string appId, VirtualFileSystemPath physicalPath, string launcherPath,
      string launcherArguments, ushort? sslPort, string applicationUrl, bool anonymousAuthentication, bool windowsAuthentication,
      string aspNetCoreModulePath, bool inProcessHostingModel)
    {
      ApplicationPoolName = applicationPoolName;
      AppId = appId;
      PhysicalPath = physicalPath;
      LauncherPath = launcherPath;
      LauncherArguments = launcherArguments;
      SslPort = sslPort;
      ApplicationUrl = applicationUrl;
      AnonymousAuthentication = anonymousAuthentication;
      WindowsAuthentication = windowsAuthentication;
      AspNetCoreModulePath = aspNetCoreModulePath;
      InProcessHostingModel = inProcessHostingModel;
    }

    public string ApplicationPoolName { get; }
    public string AppId { get; }
    public VirtualFileSystemPath PhysicalPath { get; }
    public string LauncherPath { get; }
    public string LauncherArguments { get; }
    public ushort? SslPort { get; }
    public string ApplicationUrl { get; }
    public bool AnonymousAuthentication { get; }
    public bool WindowsAuthentication { get; }
    public string AspNetCoreModulePath { get; }
    public bool InProcessHostingModel { get; }
  }
}
