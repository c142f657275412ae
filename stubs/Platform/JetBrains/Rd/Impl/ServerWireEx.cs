// Stand-in for the vendor platform's wire helpers.
namespace JetBrains.Rd.Impl
{
  public static class ServerWireEx
  {
    /// <summary>The port the server wire listens on.</summary>
    public static int GetServerPort(this IWire wire) => ((SocketWire.Server)wire).Port;
  }
}
