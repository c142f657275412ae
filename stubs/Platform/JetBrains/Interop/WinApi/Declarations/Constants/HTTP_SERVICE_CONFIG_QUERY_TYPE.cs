// Stand-in for the vendor platform's HTTP_SERVICE_CONFIG_QUERY_TYPE: how a configuration of Windows'
// HTTP Server API is looked up.
namespace JetBrains.Interop.WinApi.Declarations.Constants
{
  public enum HTTP_SERVICE_CONFIG_QUERY_TYPE : uint
  {
    HttpServiceConfigQueryExact = 0,
    HttpServiceConfigQueryNext = 1
  }
}
