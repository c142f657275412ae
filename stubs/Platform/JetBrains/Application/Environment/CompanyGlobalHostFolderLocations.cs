// Stand-in for the vendor platform's CompanyGlobalHostFolderLocations: the folder that all the
// company's hosts share, below the user's local (or roaming, or temporary) application data.
using JetBrains.Util;

namespace JetBrains.Application.Environment
{
  public static class CompanyGlobalHostFolderLocations
  {
    public static FileSystemPath GetHostFolder(HostInfo hostInfo, HostFolderLifetime lifetime)
    {
      var root = lifetime switch
      {
        HostFolderLifetime.Roaming => System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData, System.Environment.SpecialFolderOption.DoNotVerify),
        HostFolderLifetime.Temporary => System.IO.Path.GetTempPath(),
        _ => System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData, System.Environment.SpecialFolderOption.DoNotVerify)
      };
      return FileSystemPath.Parse(root).Combine(hostInfo.Details.CompanyName).Combine("Shared");
    }
  }
}
