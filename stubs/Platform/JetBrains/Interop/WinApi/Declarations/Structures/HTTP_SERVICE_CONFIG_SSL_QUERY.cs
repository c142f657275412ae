// Stand-in for the vendor platform's HTTP_SERVICE_CONFIG_SSL_QUERY: a lookup of an SSL binding of
// Windows' HTTP Server API.
using System.Runtime.InteropServices;
using JetBrains.Interop.WinApi.Declarations.Constants;

namespace JetBrains.Interop.WinApi.Declarations.Structures
{
  [StructLayout(LayoutKind.Sequential)]
  public struct HTTP_SERVICE_CONFIG_SSL_QUERY
  {
    public HTTP_SERVICE_CONFIG_QUERY_TYPE QueryDesc;
    public HTTP_SERVICE_CONFIG_SSL_KEY KeyDesc;
    public uint dwToken;
  }
}
