// Stand-in for the vendor platform's application host: the host's folders lie below the user's
// roaming or local application data, or the temporary folder, by company and host name.
using JetBrains.Application.BuildScript;
using JetBrains.Application.Environment;
using JetBrains.Util;

namespace JetBrains.Application
{
  [ShellComponent]
  public class ApplicationHost : IApplicationHost
  {
    private readonly HostInfo myHostInfo;

    public ApplicationHost(HostInfo hostInfo) { myHostInfo = hostInfo; }

    public FileSystemPath GetHostFolder(HostFolderLifetime lifetime, ApplicationHostDetails details)
    {
      details ??= myHostInfo.Details;
      var root = lifetime switch
      {
        HostFolderLifetime.Roaming => System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData),
        HostFolderLifetime.Local => System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData),
        _ => System.IO.Path.GetTempPath()
      };
      return FileSystemPath.Parse(root).Combine(details.CompanyName).Combine(details.HostFolderName);
    }
  }
}
