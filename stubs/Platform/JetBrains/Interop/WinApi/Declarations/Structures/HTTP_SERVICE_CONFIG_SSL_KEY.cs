// Stand-in for the vendor platform's HTTP_SERVICE_CONFIG_SSL_KEY: the address and port of an SSL
// binding of Windows' HTTP Server API (a native SOCKADDR).
using System.Runtime.InteropServices;

namespace JetBrains.Interop.WinApi.Declarations.Structures
{
  [StructLayout(LayoutKind.Sequential)]
  public unsafe struct HTTP_SERVICE_CONFIG_SSL_KEY
  {
    public void* pIpPort;
  }
}
