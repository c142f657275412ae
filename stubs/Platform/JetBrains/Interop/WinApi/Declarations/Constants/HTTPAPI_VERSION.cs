// Stand-in for the vendor platform's HTTPAPI_VERSION: the version of Windows' HTTP Server API asked for.
using System.Runtime.InteropServices;

namespace JetBrains.Interop.WinApi.Declarations.Constants
{
  [StructLayout(LayoutKind.Sequential)]
  public struct HTTPAPI_VERSION
  {
    public ushort HttpApiMajorVersion;
    public ushort HttpApiMinorVersion;

    public static readonly HTTPAPI_VERSION HTTPAPI_VERSION_1 = new HTTPAPI_VERSION { HttpApiMajorVersion = 1, HttpApiMinorVersion = 0 };
  }
}
