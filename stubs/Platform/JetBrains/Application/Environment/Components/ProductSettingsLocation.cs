// Stand-in for the vendor platform's ProductSettingsLocation: the folders of the user's settings of
// a host, below the user's roaming application data.
using JetBrains.Application.BuildScript;
using JetBrains.Util;

namespace JetBrains.Application.Environment.Components
{
  [ShellComponent]
  public class ProductSettingsLocation
  {
    public FileSystemPath GetUserSettingsRoamingDir(ApplicationHostDetails details) =>
      FileSystemPath.Parse(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData))
        .Combine(details.CompanyName).Combine(details.HostFolderName).Combine("Settings");

    /// <summary>The running host's folder below the user's local (not roaming) application data.</summary>
    public FileSystemPath GetUserSettingsNonRoamingDir() =>
      FileSystemPath.Parse(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData))
        .Combine(ApplicationHostDetails.Default.CompanyName).Combine(ApplicationHostDetails.Default.HostFolderName);
  }
}
