/*
 * Exchanges a bearer token for an Azure DevOps session token for a NuGet credential request, given
 * whether the bearer token was obtained interactively.
 */
using System.Security;
using System.Threading;
using System.Threading.Tasks;
using NuGet.Protocol.Plugins;
using JetBrains.Rider.Backend.Features.NuGet.CredentialProvider.Cli;

namespace JetBrains.Rider.Backend.Features.NuGet.CredentialProvider.Azure.Session
{
    public interface IAzureDevOpsSessionTokenFromBearerTokenProvider
    {
        Task<string> GetAzureDevOpsSessionTokenFromBearerToken(GetAuthenticationCredentialsRequest request, string bearerToken, bool bearerTokenObtainedInteractively, CancellationToken cancellationToken);
    }
}
