/*
 * Creates a session token of a chosen type, valid until a given time; the token type enumeration
 * has fixed values.
 */
using System;
using System.Security;
using System.Threading;
using System.Threading.Tasks;

namespace JetBrains.Rider.Backend.Features.NuGet.CredentialProvider.Azure.Session
{
    public interface IAzureSessionTokenClient
    {
        Task<string> CreateSessionTokenAsync(VstsTokenType tokenType, DateTime validTo, CancellationToken cancellationToken);
    }
    
    public enum VstsTokenType
    {
        Compact = 0,
        SelfDescribing = 1
    }
}
