/*
 * Wraps credentials in a NuGet CredentialResponse and adds an IsFromCache flag, fixed at
 * construction, that IServerCredentialResponse exposes.
 */
using System.Net;
using JetBrains.Rider.Backend.Features.NuGet.CredentialProvider.Frontend;
using NuGet.Credentials;

namespace JetBrains.Rider.Backend.Features.NuGet.CredentialProvider.Frontend
{
  public class RiderFrontendCredentialResponse : CredentialResponse, IServerCredentialResponse
  {
    public RiderFrontendCredentialResponse(ICredentials credentials, bool isFromCache)
      : base(credentials)
    {
      IsFromCache = isFromCache;
    }

    public bool IsFromCache { get; }
  }
}
