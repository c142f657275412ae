// Stand-in for the vendor platform's ShellCertificateManager: the HTTP clients of the shell, whose
// servers' certificates are checked by the product's validation (by default, the system's: no
// errors of the certificate's chain or name).
using System;
using System.Net.Http;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using JetBrains.Application;
using JetBrains.Util;

namespace JetBrains.ProjectModel.Network
{
  [ShellComponent]
  public class ShellCertificateManager
  {
    public ShellCertificateManager(ILogger logger) => Logger = logger;

    protected ILogger Logger { get; }

    protected virtual Func<HttpRequestMessage, X509Certificate2, X509Chain, SslPolicyErrors, bool> ServerCertificateCustomValidationCallback =>
      (_, _, _, errors) => errors == SslPolicyErrors.None;

    /// <summary>A handler of HTTP requests that checks the servers' certificates so.</summary>
    public HttpClientHandler CreateHttpClientHandler() =>
      new HttpClientHandler { ServerCertificateCustomValidationCallback = ServerCertificateCustomValidationCallback };
  }
}
