// Stand-in for the vendor platform's HTTP_SERVICE_CONFIG_SSL_SET: an SSL binding of Windows' HTTP
// Server API, its address and its certificate.
using System.Runtime.InteropServices;

namespace JetBrains.Interop.WinApi.Declarations.Structures
{
  [StructLayout(LayoutKind.Sequential)]
  public struct HTTP_SERVICE_CONFIG_SSL_SET
  {
    public HTTP_SERVICE_CONFIG_SSL_KEY KeyDesc;
    public HTTP_SERVICE_CONFIG_SSL_PARAM ParamDesc;
  }
}
