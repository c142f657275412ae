// Stand-in for the vendor platform's AnyProductSettingsLocation: the folder of the settings that
// every product of the host shares, below the user's roaming or local application data.
using JetBrains.Application.BuildScript;
using System.IO;
using JetBrains.Util;

namespace JetBrains.Application.Environment.Components
{
  public class AnyProductSettingsLocation
  {
    private readonly HostInfo myHostInfo;

    public AnyProductSettingsLocation(HostInfo hostInfo) { myHostInfo = hostInfo; }

    public FileSystemPath SettingsPath => GetSettingsPath(HostFolderLifetime.Roaming, myHostInfo.Details);

    protected virtual FileSystemPath GetSettingsPath(HostFolderLifetime specialFolder, ApplicationHostDetails details)
    {
      var root = specialFolder switch
      {
        HostFolderLifetime.Roaming => System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData),
        HostFolderLifetime.Local => System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData),
        _ => Path.GetTempPath()
      };
      return FileSystemPath.Parse(root).Combine(details.CompanyName).Combine(details.HostFolderName).Combine("vAny");
    }
  }
}
