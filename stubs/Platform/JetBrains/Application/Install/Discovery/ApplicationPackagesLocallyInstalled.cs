// Stand-in for the vendor platform's ApplicationPackagesLocallyInstalled: the product's packages
// installed on this machine, a host.
namespace JetBrains.Application.Install.Discovery
{
  public class ApplicationPackagesLocallyInstalled
  {
  }
}
