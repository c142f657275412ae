using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.DeploymentHost.DeploymentProviders.Uwp;

/// <summary>
/// The WinRT launcher of a processor architecture: the program that starts a registered Windows app.
/// </summary>
public class WinRtLauncher
{
  public WinRtLauncher(FileSystemPath path)
  {
    Path = path;
  }

  public FileSystemPath Path { get; }
}
