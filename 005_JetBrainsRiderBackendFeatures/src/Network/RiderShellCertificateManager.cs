/*
 * Supplies the server certificate validation callback for the shell-level certificate manager.
 * Each callback finds the currently open solution and hands the decision to that solution's
 * RiderCertificateManagerHost. With no solution manager, no open solution or no host, the callback
 * returns false.
 */
using System;
using System.Net.Http;
using System.Net.Security;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using JetBrains.Application;
using JetBrains.Application.Components;
using JetBrains.Application.Threading;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Network;
using JetBrains.ProjectModel.Update;
using JetBrains.RdBackend.Common.Features.ProjectModel;
using JetBrains.Util;
using JetBrains.Util.Logging;
using JetBrains.Web;
using JetBrains.Util.DataStructures;

namespace JetBrains.Rider.Backend.Features.Network
{
  [ShellComponent]
  public class RiderShellCertificateManager : ShellCertificateManager
  {
    private readonly IComponentContainer myComponentContainer;

    public RiderShellCertificateManager(ILogger logger, IComponentContainer componentContainer)
      : base(logger)
    {
     myComponentContainer = componentContainer;
    }

    /// <summary>
    /// The base class reads this property to get the callback. It returns the instance method
    /// below, so each call runs that method.
    /// </summary>
    protected override Func<HttpRequestMessage, X509Certificate2, X509Chain, SslPolicyErrors, bool>
      ServerCertificateCustomValidationCallback => OnServerCertificateCustomValidationCallback;

    private bool OnServerCertificateCustomValidationCallback(HttpRequestMessage sender,
      X509Certificate2 certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
    {
      // Looked up on every call, because this shell component lives longer than any single
      // solution, and the open solution can change between requests.
      var solution = myComponentContainer.TryGetComponent<RiderSolutionManager>()?.CurrentSolution;
      var riderCertificateManagerHost = solution?.TryGetComponent<RiderCertificateManagerHost>();
      // Returning false from an HttpClient server-certificate callback marks the certificate as
      // invalid, so without an open solution the connection fails.
      if (riderCertificateManagerHost == null)
        return false;
      
      // All four callback arguments are passed unchanged, and the host's answer is returned as the
      // result.
      return riderCertificateManagerHost.OnServerCertificateValidationCallback(sender, certificate, chain, sslPolicyErrors);
    }
  }
}
