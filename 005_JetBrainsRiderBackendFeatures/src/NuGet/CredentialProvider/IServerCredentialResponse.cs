/*
 * Credential response that reports whether it was served from cache.
 */
using NuGet.Protocol.Plugins;

namespace JetBrains.Rider.Backend.Features.NuGet.CredentialProvider
{
    public interface IServerCredentialResponse
    {
        public bool IsFromCache { get; }
    }
}
