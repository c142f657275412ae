/*
 * Looks up the SSL certificate bound to an IP endpoint through the Windows HTTP Server API and
 * returns its hash as an uppercase hex string, or null when no binding exists.
 * QuerySslCertificateHash initializes the API in configuration mode and turns the endpoint into
 * native socket-address bytes. It then queries with a buffer sized to the fixed result struct and
 * retries once with the size the API reports. GetSslCertificateHash reads the hash out of the
 * filled buffer. HttpTerminate runs in a finally block, and any nonzero native result throws
 * Win32InteropException.
 */
#nullable disable
using System;
using System.Net;
using System.Runtime.InteropServices;
using JetBrains.Annotations;
using JetBrains.Interop.WinApi;
using JetBrains.Util;
using Constants = JetBrains.Interop.WinApi.Declarations.Constants;
using Structures = JetBrains.Interop.WinApi.Declarations.Structures;

namespace JetBrains.Rider.Backend.Features.Web {
  public static class HttpapiDllUtil {
    /// <summary>
    /// Queries the SSL certificate hash for a given IP endpoint using the Windows HTTP Server API.
    /// https://learn.microsoft.com/en-us/windows/win32/api/http/nf-http-httpsetserviceconfiguration#syntax
    /// Although the type SSL_CERT_HASH_LENGTH = 20, the method will query hash of any length
    /// </summary>
    /// <param name="endPoint">The IP endpoint, including both IP address and port number.</param>
    /// <returns>A string representing the SSL certificate hash, or null if not found.</returns>
    /// <exception cref="Interop.WinApi.Win32InteropException">
    /// Thrown when there are issues initializing the HTTP Server API, querying service configuration,
    /// or terminating the HTTP Server API.
    /// </exception>
    [CanBeNull]
    public static unsafe string QuerySslCertificateHash(IPEndPoint endPoint) {
      // The API must be initialized before any configuration query; HTTP_INITIALIZE_CONFIG matches
      // the flag given to HttpTerminate in the finally block.
      var initializeResult = HttpapiDll.HttpInitialize(Constants.HTTPAPI_VERSION.HTTPAPI_VERSION_1,
        Constants.HTTP_INITIALIZE.HTTP_INITIALIZE_CONFIG, null);
      if (initializeResult != 0) {
        throw new Win32InteropException("HttpInitialize returned " + initializeResult);
      }

      try {
        // Serialize produces the native sockaddr layout the API expects for pIpPort; copying it
        // into a managed array lets it be pinned.
        var socketAddress = endPoint.Serialize();
        var bytes = new byte[socketAddress.Size];
        for (var i = 0; i < socketAddress.Size; i++) {
          bytes[i] = socketAddress[i];
        }

        // The query struct holds a raw pointer into this array, so it stays pinned across both the
        // first query and the retry.
        fixed (byte* bytesPtr = bytes) {
          var input = new Structures.HTTP_SERVICE_CONFIG_SSL_QUERY {
            QueryDesc = Constants.HTTP_SERVICE_CONFIG_QUERY_TYPE.HttpServiceConfigQueryExact,
            KeyDesc = new Structures.HTTP_SERVICE_CONFIG_SSL_KEY { pIpPort = bytesPtr }
          };

          // The first attempt only has room for the fixed struct; if the hash data does not fit,
          // the API reports a larger requiredSize.
          var buffer = new byte[sizeof(Structures.HTTP_SERVICE_CONFIG_SSL_SET)];

          uint requiredSize;
          uint rv;
          fixed (byte* bufferPtr = buffer) {
            rv = DoQueryConfiguration(input, bufferPtr, (uint)buffer.Length, out requiredSize);
            if (rv == Win32ErrorCodes.ERROR_SUCCESS) {
              return GetSslCertificateHash(bufferPtr);
            }
          }

          // Retries exactly once with the reported size; if that call also fails, its code falls
          // through to the checks below.
          if (rv == Win32ErrorCodes.ERROR_INSUFFICIENT_BUFFER || rv == Win32ErrorCodes.ERROR_MORE_DATA) {
            buffer = new byte[requiredSize];
            fixed (byte* bufferPtr = buffer) {
              rv = DoQueryConfiguration(input, bufferPtr, (uint)buffer.Length, out requiredSize);
              if (rv == Win32ErrorCodes.ERROR_SUCCESS) {
                return GetSslCertificateHash(bufferPtr);
              }
            }
          }

          // No SSL binding for this endpoint is reported as null rather than as an error.
          if (rv == Win32ErrorCodes.ERROR_FILE_NOT_FOUND) {
            return null;
          }

          throw new Win32InteropException("HttpQueryServiceConfiguration returned " + rv);
        }
      }
      finally {
        // Runs after any return or throw inside the try block, so the API is always terminated
        // once it was initialized.
        var rv = HttpapiDll.HttpTerminate(Constants.HTTP_INITIALIZE.HTTP_INITIALIZE_CONFIG, null);
        if (rv != 0) {
          throw new Win32InteropException("HttpTerminate returned " + rv);
        }
      }
    }

    /// <summary>
    /// An out parameter is not a fixed variable, so its address cannot be taken; the size comes
    /// back through a local and is then copied out, and input is a by-value copy whose address is
    /// passed.
    /// </summary>
    private static unsafe uint DoQueryConfiguration(Structures.HTTP_SERVICE_CONFIG_SSL_QUERY input, byte* buffer,
      uint bufferLength, out uint requiredSize) {
      uint requiredSize1 = 0;
      var rv = HttpapiDll.HttpQueryServiceConfiguration(null,
        Constants.HTTP_SERVICE_CONFIG_ID.HttpServiceConfigSslCertInfo, &input,
        (uint)sizeof(Structures.HTTP_SERVICE_CONFIG_SSL_QUERY), buffer, bufferLength, &requiredSize1, null);
      requiredSize = requiredSize1;
      return rv;
    }

    [CanBeNull]
    private static unsafe string GetSslCertificateHash(byte* buffer) {
      // pSslHash points into this same buffer, so callers invoke this method while the buffer is
      // still pinned.
      var config = Marshal.PtrToStructure<Structures.HTTP_SERVICE_CONFIG_SSL_SET>((IntPtr)buffer);
      var param = config.ParamDesc;
      if (param.SslHashLength == 0 || param.pSslHash == null) {
        return null;
      }

      var hash = new byte[param.SslHashLength];
      Marshal.Copy((IntPtr)param.pSslHash, hash, 0, (int)param.SslHashLength);
      // Example: hash bytes 0x0A, 0xFF become "0A-FF" and then "0AFF", two uppercase hex digits
      // per byte.
      return BitConverter.ToString(hash).Replace("-", "");
    }
  }
}
