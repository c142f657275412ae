// Stand-in for the vendor platform's IExtensionManager: the extensions (packages) installed into the
// product, a host.
namespace JetBrains.Application.Extensions
{
  public interface IExtensionManager
  {
  }
}
