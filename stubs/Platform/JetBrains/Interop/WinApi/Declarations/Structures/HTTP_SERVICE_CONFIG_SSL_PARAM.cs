// Stand-in for the vendor platform's HTTP_SERVICE_CONFIG_SSL_PARAM: the certificate of an SSL binding
// of Windows' HTTP Server API.
using System;
using System.Runtime.InteropServices;

namespace JetBrains.Interop.WinApi.Declarations.Structures
{
  [StructLayout(LayoutKind.Sequential)]
  public unsafe struct HTTP_SERVICE_CONFIG_SSL_PARAM
  {
    public uint SslHashLength;
    public void* pSslHash;
    public Guid AppId;
    public char* pSslCertStoreName;
    public uint DefaultCertCheckMode;
    public uint DefaultRevocationFreshnessTime;
    public uint DefaultRevocationUrlRetrievalTimeout;
    public char* pDefaultSslCtlIdentifier;
    public char* pDefaultSslCtlStoreName;
    public uint DefaultFlags;
  }
}
