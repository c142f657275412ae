// Stand-in for the vendor platform's IExtensionSourceProvider: the sources that extensions are
// fetched from, a host.
namespace JetBrains.Application.Extensions
{
  public interface IExtensionSourceProvider
  {
  }
}
