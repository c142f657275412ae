// Stand-in for the vendor platform's HostProviderAvailability: whether a way of running tests (run, debug, cover, profile) can be offered now, under the names its callers use.

namespace JetBrains.MelbeTra.UnitTestFramework.Execution.Hosting
{
  public enum HostProviderAvailability
  {
    AVAILABLE,
    INVISIBLE,
    Unavailable,
    Available = AVAILABLE
  }
}
