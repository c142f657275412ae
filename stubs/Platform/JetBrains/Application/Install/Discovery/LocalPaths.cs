// Stand-in for the vendor platform's LocalPaths: where an installed package's files are on this
// machine, a host.
namespace JetBrains.Application.Install.Discovery
{
  public class LocalPaths
  {
  }
}
