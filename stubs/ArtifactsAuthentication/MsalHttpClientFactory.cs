// Stand-in for the Azure Artifacts authentication library's MsalHttpClientFactory: MSAL's HTTP
// client, the one given.
using System.Net.Http;
using Microsoft.Identity.Client;

namespace Microsoft.Artifacts.Authentication
{
  public class MsalHttpClientFactory : IMsalHttpClientFactory
  {
    private readonly HttpClient myHttpClient;

    public MsalHttpClientFactory(HttpClient httpClient) { myHttpClient = httpClient; }

    public HttpClient GetHttpClient() => myHttpClient;
  }
}
