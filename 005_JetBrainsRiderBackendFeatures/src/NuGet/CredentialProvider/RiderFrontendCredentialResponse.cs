/*
 * A NuGet credential response that also records which front-end credential source supplied the
 * credentials. The source is fixed at construction.
 */
using System.Net;
using JetBrains.Rider.Model;
using NuGet.Credentials;

namespace JetBrains.Rider.Backend.Features.NuGet.CredentialProvider;

public class RiderFrontendCredentialResponse : CredentialResponse
{
    public RdNuGetCredentialsSource Source { get; private set; }

    public RiderFrontendCredentialResponse(ICredentials credentials, RdNuGetCredentialsSource source) : base(
        credentials)
    {
        Source = source;
    }
}
