// Stand-in for the vendor platform's DebuggerUrlResolver: fetches a source file that a module's
// symbols name by URL (source link) to a local file, for the debugger to show. A server that asks
// for credentials gets them from the credential providers (basic authentication); a file whose
// checksum (by the symbols' algorithm: SHA-1, SHA-256 or MD5) differs from the symbols' is refused.
// A server that takes none of the credentials is told to the user by the source-link notifications
// (a product that has none, as the game engine's, tells no one).
// The files go to a folder of the machine's temporary folder, one folder per URL.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Symbols.SourceLinks;
using JetBrains.Util;

namespace JetBrains.Debugger.Host.Core
{
  [SolutionComponent]
  public class DebuggerUrlResolver
  {
    private static readonly Guid ourSha1 = new Guid("ff1816ec-aa5e-4d10-87f7-6f4963833460");
    private static readonly Guid ourSha256 = new Guid("8829d00f-11b8-4213-878b-770e8597ac16");
    private static readonly Guid ourMd5 = new Guid("406ea660-64cf-4c82-b6f0-42d48172a799");

    private readonly IReadOnlyList<ISourceLinkCredentialProvider> myCredentialProviders;
    private readonly DefaultSourceLinkNotifications myNotifications;
    private readonly ILogger myLogger;

    public DebuggerUrlResolver(IEnumerable<ISourceLinkCredentialProvider> credentialProviders, ILogger logger, DefaultSourceLinkNotifications notifications = null)
    {
      myCredentialProviders = credentialProviders.OrderBy(provider => provider.Priority).ToList();
      myNotifications = notifications;
      myLogger = logger;
    }

    /// <summary>The local file with the URL's contents, or null when it cannot be had.</summary>
    public async Task<string> ResolveUrlAsync(Lifetime lifetime, Guid algorithmId, byte[] checksum, string url, string projectLocation)
    {
      if (!Uri.TryCreate(url, UriKind.Absolute, out var uri) || (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps)) return null;
      using var client = new HttpClient();
      try
      {
        var response = await client.GetAsync(uri, lifetime);
        if (response.StatusCode is HttpStatusCode.Unauthorized or HttpStatusCode.Forbidden)
        {
          foreach (var provider in myCredentialProviders)
          {
            var credentials = await provider.GetAsync(lifetime, uri);
            if (!credentials.IsSuccess) continue;
            var request = new HttpRequestMessage(HttpMethod.Get, uri);
            request.Headers.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(credentials.UserName + ":" + credentials.Password)));
            response = await client.SendAsync(request, lifetime);
            if (response.IsSuccessStatusCode) break;
          }
          if (!response.IsSuccessStatusCode) myNotifications?.NotifyUnauthorized(uri, response.StatusCode);
        }
        if (!response.IsSuccessStatusCode)
        {
          myLogger.Warn("Source link {0}: {1}", url, response.StatusCode);
          return null;
        }
        var content = await response.Content.ReadAsByteArrayAsync(lifetime);
        if (!ChecksumMatches(algorithmId, checksum, content))
        {
          myLogger.Warn("Source link {0}: the checksum differs from the symbols'", url);
          return null;
        }
        var key = Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(url)));
        var folder = Path.Combine(Path.GetTempPath(), "SourceLink", key);
        Directory.CreateDirectory(folder);
        var file = Path.Combine(folder, Path.GetFileName(uri.LocalPath) is { Length: > 0 } name ? name : "source");
        await File.WriteAllBytesAsync(file, content, lifetime);
        return file;
      }
      catch (Exception e) when (e is HttpRequestException or IOException or TaskCanceledException)
      {
        myLogger.Warn("Source link {0}: {1}", url, e.Message);
        return null;
      }
    }

    private static bool ChecksumMatches(Guid algorithmId, byte[] checksum, byte[] content)
    {
      if (checksum == null || checksum.Length == 0) return true;
      byte[] actual = algorithmId == ourSha256 ? SHA256.HashData(content)
        : algorithmId == ourSha1 ? SHA1.HashData(content)
        : algorithmId == ourMd5 ? MD5.HashData(content)
        : null;
      return actual == null || actual.AsSpan().SequenceEqual(checksum);
    }
  }
}
