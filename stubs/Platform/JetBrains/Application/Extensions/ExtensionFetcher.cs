// Stand-in for the vendor platform's ExtensionFetcher: fetches an extension's package from its
// sources, a host.
namespace JetBrains.Application.Extensions
{
  public class ExtensionFetcher
  {
  }
}
