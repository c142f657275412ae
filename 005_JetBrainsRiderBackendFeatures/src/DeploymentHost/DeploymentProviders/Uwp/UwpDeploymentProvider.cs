using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.DeploymentHost.DeploymentProviders.Uwp
{
  /// <summary>
  /// The deployment of Windows Store apps: the runnable kind under which their projects are listed.
  /// </summary>
  public class UwpDeploymentProvider
  {
    public static readonly RunnableProjectKind UwpRunnableProjectKind = new RunnableProjectKind("Uwp");
  }
}
