/*
 * Disposable provider that reports asynchronously whether it can serve a URI, answers NuGet
 * credential requests, and states whether its results may be cached.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using NuGet.Protocol.Plugins;

namespace JetBrains.Rider.Backend.Features.NuGet.CredentialProvider.Azure.Providers
{
    interface IAzureCredentialProvider : IDisposable
    {
        Task<bool> CanProvideCredentialsAsync(Uri uri);

        Task<GetAuthenticationCredentialsResponse> HandleRequestAsync(GetAuthenticationCredentialsRequest request, CancellationToken cancellationToken);

        bool IsCachable { get; }
    }
}
