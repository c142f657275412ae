// Stand-in for the vendor platform's HttpapiDll: the calls of Windows' HTTP Server API (httpapi.dll)
// that its callers make; the library is Windows' own, so the calls run on Windows only.
using System.Runtime.InteropServices;
using JetBrains.Interop.WinApi.Declarations.Constants;

namespace JetBrains.Interop.WinApi
{
  public static unsafe class HttpapiDll
  {
    [DllImport("httpapi.dll")]
    public static extern uint HttpInitialize(HTTPAPI_VERSION version, HTTP_INITIALIZE flags, void* pReserved);

    [DllImport("httpapi.dll")]
    public static extern uint HttpTerminate(HTTP_INITIALIZE flags, void* pReserved);

    [DllImport("httpapi.dll")]
    public static extern uint HttpQueryServiceConfiguration(void* serviceHandle, HTTP_SERVICE_CONFIG_ID configId, void* pInputConfigInfo,
      uint inputConfigInfoLength, void* pOutputConfigInfo, uint outputConfigInfoLength, uint* pReturnLength, void* pOverlapped);
  }
}
