/*
 * Answers one protocol question: whether the current user's personal certificate store holds a
 * certificate that carries a given extension OID and passes verification. The constructor
 * registers the check as the model's IsAnyDevelopmentCertificateVerified handler. The store is
 * read again on every request, and certificate lists are logged only when verbose logging is on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using JetBrains.ProjectModel;
using JetBrains.Rider.Model;
using JetBrains.Rd.Tasks;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Features.Network
{
  [SolutionComponent]
  public class RiderDevelopmentCertificateManagerHost
  {
    private readonly ILogger myLogger;

    public RiderDevelopmentCertificateManagerHost(ISolution solution)
    {
      myLogger = Logger.GetLogger(GetType());

      // Registered once per solution. Every call on the model runs a fresh store scan.
      solution.GetProtocolSolution().GetRiderDevelopmentCertificateManagerHostModel().IsAnyDevelopmentCertificateVerified
        .Set(IsAnyDevelopmentCertificateVerified);
    }

    /// <summary>
    /// The string is built only when verbose logging is enabled. Items are joined with a separator
    /// line and converted to text with their own ToString.
    /// </summary>
    private void LogOnDemand<T>(string prefix, IEnumerable<T> toLog)
    {
      if (myLogger.IsVerboseEnabled())
      {
        var logString = string.Join<T>("\n*****Certificate*****\n", toLog);
        myLogger.Verbose(prefix + logString);
      }
    }
    
    private List<X509Certificate2> GetPersonalCertificates()
    {
      // CurrentUser plus StoreName.My is the personal store. Disposing the store after the list is
      // copied out closes it.
      using (var store = new X509Store(StoreName.My,StoreLocation.CurrentUser))
      {
        store.Open(OpenFlags.ReadOnly);
        var personalCertificates = store.Certificates.OfType<X509Certificate2>().ToList();

        LogOnDemand("All personal certificates in store: \n", personalCertificates);

        return personalCertificates;
      }
    }

    #region certificate checking

    private IEnumerable<X509Certificate2> GetDevelopmentCertificates()
    {
      // Keeps only certificates carrying this exact extension OID. The check is done lazily, once
      // the caller enumerates the result.
      return GetPersonalCertificates().Where(it => HasExtension(it, "1.3.6.1.4.1.311.84.1.1"));
    }

    private bool IsAnyDevelopmentCertificateVerified(Core.Unit a)
    {
      // Verify checks the chain under the default policy. An empty store or no matching
      // certificate gives false.
      return GetDevelopmentCertificates().Where(it => it.Verify()).Any();
    }

    internal static bool HasExtension(X509Certificate2 certificate, string oid)
    {
      // Ordinal comparison of the dotted OID string. An extension with a null Oid never matches.
      return certificate.Extensions.OfType<X509Extension>().Any(e => string.Equals(oid, e.Oid?.Value,
        StringComparison.Ordinal));
    }

    #endregion
    
  }
}
