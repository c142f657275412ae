// Stand-in for the vendor platform's LoadedDeployedPackages, the packages (assemblies) that a host
// loaded from its folder; only its log category is used here.
namespace JetBrains.Application.Environment.DeployedPackages
{
  public static class LoadedDeployedPackages
  {
  }
}
