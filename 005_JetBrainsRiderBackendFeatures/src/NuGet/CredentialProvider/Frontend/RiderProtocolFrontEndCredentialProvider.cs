using System;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.Lifetimes;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Model;
using JetBrains.Util;
using JetBrains.Util.Logging;
using NuGet.Configuration;
using NuGet.Credentials;

namespace JetBrains.Rider.Backend.Features.NuGet.CredentialProvider.Frontend
{
  /// <summary>
  /// Remote/frontend (RD) based implementation of <see cref="NuGet.Credentials.ICredentialProvider"/>
  /// It sends authentication problems to the frontend (Rider) and lets it handle the request.
  /// The main Rider process holds a "credential provider" implementation that can get notified about
  /// various authentication requests. Particularly, it might be notified that a request (build or nuget operation)
  /// has failed because of authentication issues and then react (e.g. open the credentials dialog).
  /// </summary>
  internal sealed class RiderProtocolFrontEndCredentialProvider : ICredentialProvider, IDisposable
  {
    private readonly Lifetime myLifetime;
    [NotNull]
    private RdNuGetHost myRdNuGetHost;
    private readonly ILogger myLogger = Logger.GetLogger<RiderProtocolFrontEndCredentialProvider>();


    public RiderProtocolFrontEndCredentialProvider(Lifetime lifetime, RdNuGetHost rdNuGetHost)
    {
      myLifetime = lifetime;
      myRdNuGetHost = rdNuGetHost;
    }

    public string Id =>nameof(RiderProtocolFrontEndCredentialProvider);
    public async Task<CredentialResponse> GetAsync(Uri uri, IWebProxy proxy, CredentialRequestType type, string message, bool isRetry, bool nonInteractive,
      CancellationToken cancellationToken)
    {
      try
      {
        myLogger.Verbose($"RiderProtocolFrontEndCredentialProvider.GetAsync for feed {uri}, requestType={type}, message={message}");

        // The request is bound to myLifetime, not to the cancellationToken argument, so only that
        // lifetime can end the wait on the frontend.
        var response = await myRdNuGetHost.CredentialProvider.GetProviderCredentials.Start(myLifetime,
          new RdCredentialProviderGetCredentialsArgs(uri, isRetry)).AsTask();

        if (response != null)
        {
          myLogger.Verbose($"Credentials provider response for feed {uri} status={response.Status} hasCredentials={response.Credentials != null}");
        }
        else
        {
          myLogger.Verbose($"Credentials provider response for feed {uri} is null");
        }

        // A null response, or any status other than the two handled below, is reported as not
        // applicable so NuGet moves on to its other providers.
        switch (response?.Status)
        {
          // An OK status without credentials falls through to the default branch. A missing
          // password is passed on as null.
          case RdCredentialProviderGetCredentialStatus.OK when response.Credentials != null:
            {
              var plainTextPassword = response.Credentials.Password?.Contents;
              myLogger.Verbose($"Credentials provider response for feed {uri} returning SUCESS");
              // The flag records whether the frontend got these credentials from the Azure
              // Artifacts credential provider.
              return new RiderFrontendCredentialResponse(new NetworkCredential(response.Credentials.Username, plainTextPassword), response.Source == RdNuGetCredentialsSource.AzureArtifactsCredentialProvider);
            }
          case RdCredentialProviderGetCredentialStatus.UserCanceled:
            myLogger.Verbose($"Credentials provider response for feed {uri} returning USERCANCELED");
            return new CredentialResponse(CredentialStatus.UserCanceled);
          default:
            myLogger.Verbose($"Credentials provider response for feed {uri} returning ProviderNotApplicable");
            return new CredentialResponse(CredentialStatus.ProviderNotApplicable);
        }
      }
      catch (Exception e)
      {
        // Failures are logged and not rethrown, so a broken frontend call never aborts the NuGet
        // operation.
        myLogger.LogException(e);
      }

      return new CredentialResponse(CredentialStatus.ProviderNotApplicable);
    }

    public void Dispose()
    {
      // After disposal, GetAsync hits a null host. The exception is caught above and the result is
      // ProviderNotApplicable.
      myRdNuGetHost = null;
    }
  }
}
