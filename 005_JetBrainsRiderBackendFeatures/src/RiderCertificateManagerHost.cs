using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using JetBrains.ProjectModel;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features
{
  /// <summary>
  /// Checks the certificates of the servers that the solution's requests reach: one without errors
  /// passes; one with errors passes only when the current user trusts it (it is in the user's store
  /// of trusted roots). Each certificate that passed with errors, or did not pass, is remembered for
  /// the diagnostics.
  /// </summary>
  [SolutionComponent]
  public class RiderCertificateManagerHost
  {
    private readonly ILogger myLogger;
    private readonly List<X509Certificate2> myAccepted = new List<X509Certificate2>();
    private readonly List<X509Certificate2> myRejected = new List<X509Certificate2>();

    public RiderCertificateManagerHost(ILogger logger) => myLogger = logger;

    public bool OnServerCertificateValidationCallback(HttpRequestMessage request, X509Certificate2 certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
    {
      if (sslPolicyErrors == SslPolicyErrors.None)
        return true;

      var trusted = IsTrustedByUser(certificate);
      lock (myAccepted)
      {
        var list = trusted ? myAccepted : myRejected;
        if (list.All(c => c.Thumbprint != certificate.Thumbprint))
          list.Add(new X509Certificate2(certificate));
      }
      myLogger.Warn($"Certificate of {request?.RequestUri}: {sslPolicyErrors}, {(trusted ? "trusted by the user" : "rejected")}");
      return trusted;
    }

    public IReadOnlyList<X509Certificate2> GetAcceptedCertificates()
    {
      lock (myAccepted) return myAccepted.ToList();
    }

    public IReadOnlyList<X509Certificate2> GetRejectedCertificates()
    {
      lock (myAccepted) return myRejected.ToList();
    }

    private static bool IsTrustedByUser(X509Certificate2 certificate)
    {
      using var store = new X509Store(StoreName.Root, StoreLocation.CurrentUser);
      store.Open(OpenFlags.ReadOnly);
      return store.Certificates.Find(X509FindType.FindByThumbprint, certificate.Thumbprint, false).Count > 0;
    }
  }
}
