// Stand-in for the vendor platform's InstalledExtension: an extension installed into the product.
namespace JetBrains.Application.Extensions
{
  public class InstalledExtension
  {
  }
}
