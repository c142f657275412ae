/*
 * Wraps the base online help URL validation in a solution activity. The check is recorded when an
 * IFusHost component is in the data context. The base result is returned unchanged.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using JetBrains.Application;
using JetBrains.Application.DataContext;
using JetBrains.RdBackend.Common.Features.Fus;
using JetBrains.MelbeTra.Feature.Services.OnlineHelp;
using JetBrains.Util;
using JetBrains.Util.Networking;

namespace JetBrains.Rider.Backend.Features.OnlineHelp
{
  [ShellComponent]
  public class RiderOnlineHelpActionHandler : OnlineHelpActionHandler
  {
    public RiderOnlineHelpActionHandler(IEnumerable<IOnlineHelpProvider> onlineHelpProviders) :
      base(onlineHelpProviders)
    {
    }

    protected override async Task<bool> ValidateUrlAsync(IDataContext context,
      HttpClientHandlerPatcher shellCertificateManager, Uri url, ILogger logger)
    {
      // The null-conditional calls make the activity optional, so validation still runs when no
      // host is registered.
      var activity = context.TryGetComponent<IFusHost>()?.StartSolutionActivity("OnlineHelp.ValidateUrl");
      var result = await base.ValidateUrlAsync(context, shellCertificateManager, url, logger);
      activity?.Finish();
      return result;
    }
  }
}
