// Stand-in for the vendor platform's InstalledProductsDiscoveryComponent: finds the vendor's
// products installed beside the IDE. A plain host: no product is installed here.
namespace JetBrains.Application.Install.Installable
{
  [ShellComponent]
  public class InstalledProductsDiscoveryComponent
  {
  }
}
