/*
 * Returns the launcher suited to a package's processor architecture.
 */
namespace JetBrains.Rider.Backend.Features.DeploymentHost.DeploymentProviders.Uwp;

public interface IWinRtLauncherFactory
{
  WinRtLauncher GetLauncher(PackageArchitecture packageArchitecture);
}
