// Stand-in for the vendor platform's OnlineHelpActionHandler: the online help providers, by priority,
// and the check that a help page answers before it is shown.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using JetBrains.Application.DataContext;
using JetBrains.Util;
using JetBrains.Util.Networking;

namespace JetBrains.MelbeTra.Feature.Services.OnlineHelp
{
  public class OnlineHelpActionHandler
  {
    public OnlineHelpActionHandler(IEnumerable<IOnlineHelpProvider> onlineHelpProviders)
    {
      Providers = onlineHelpProviders.OrderBy(provider => provider.Priority).ToList();
    }

    public IReadOnlyList<IOnlineHelpProvider> Providers { get; }

    /// <summary>Whether the page answers a request without an error.</summary>
    protected virtual async Task<bool> ValidateUrlAsync(IDataContext context, HttpClientHandlerPatcher shellCertificateManager, Uri url, ILogger logger)
    {
      try
      {
        var handler = new HttpClientHandler();
        shellCertificateManager?.Patch(handler);
        using var client = new HttpClient(handler);
        using var response = await client.SendAsync(new HttpRequestMessage(HttpMethod.Head, url));
        return response.IsSuccessStatusCode;
      }
      catch (Exception e) when (e is HttpRequestException or TaskCanceledException)
      {
        logger.Warn($"Online help page {url} does not answer: {e.Message}");
        return false;
      }
    }
  }
}
