/*
 * Contracts for resolving authorization details, deployment type and authorization endpoint from a
 * URI, plus an enumeration of deployment kinds with fixed values.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace JetBrains.Rider.Backend.Features.NuGet.CredentialProvider.Azure
{
    public interface IAuthUtil
    {
        public Task<AuthorizationInfo> GetAuthorizationInfoAsync(Uri uri, CancellationToken cancellationToken);

        public Task<AzDevDeploymentType> GetAzDevDeploymentType(Uri uri);
        
        public Task<Uri> GetAuthorizationEndpoint(Uri uri, CancellationToken cancellationToken);
    }

    public enum AzDevDeploymentType
    {
        External = 0,
        Hosted = 1,
        OnPrem = 2
    }
}
