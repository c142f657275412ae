// Stand-in for the vendor platform's credential manager of source links: signs in to a server that
// refused a download with the credentials of the providers (the IDE's store among them), by their
// priority, until the server takes them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using JetBrains.Application;
using JetBrains.Lifetimes;

namespace JetBrains.Symbols.SourceLinks
{
  [ShellComponent]
  public class SourceLinkCredentialManager : ISourceLinkCredentialManager
  {
    private readonly IReadOnlyList<ISourceLinkCredentialProvider> myProviders;

    public SourceLinkCredentialManager(IEnumerable<ISourceLinkCredentialProvider> providers)
    {
      myProviders = providers.OrderBy(provider => provider.Priority).ToList();
    }

    public async Task<SourceLinkAuthorizationResult> AskAuthorizationTokenAsync(Lifetime lifetime, Uri uri)
    {
      var status = HttpStatusCode.Unauthorized;
      using var client = new HttpClient();
      foreach (var provider in myProviders)
      {
        var credentials = await provider.GetAsync(lifetime, uri);
        if (!credentials.IsSuccess) continue;
        var request = new HttpRequestMessage(HttpMethod.Get, uri);
        request.Headers.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(credentials.UserName + ":" + credentials.Password)));
        using var response = await client.SendAsync(request, lifetime);
        status = response.StatusCode;
        if (response.IsSuccessStatusCode) break;
      }
      return new SourceLinkAuthorizationResult(status);
    }
  }
}
