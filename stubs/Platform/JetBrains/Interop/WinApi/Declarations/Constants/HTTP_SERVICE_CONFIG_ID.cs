// Stand-in for the vendor platform's HTTP_SERVICE_CONFIG_ID: the kind of configuration of Windows'
// HTTP Server API that a call reads.
namespace JetBrains.Interop.WinApi.Declarations.Constants
{
  public enum HTTP_SERVICE_CONFIG_ID : uint
  {
    HttpServiceConfigIPListenList = 0,
    HttpServiceConfigSslCertInfo = 1
  }
}
