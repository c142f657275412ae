// Stand-in for the Azure Artifacts authentication library's MsalTokenProviders: the token providers
// of an application (the stand-in knows the device-code one).
using System.Collections.Generic;
using Microsoft.Extensions.Logging;
using Microsoft.Identity.Client;

namespace Microsoft.Artifacts.Authentication
{
  public static class MsalTokenProviders
  {
    public static IEnumerable<ITokenProvider> Get(IPublicClientApplication app, ILogger logger)
    {
      yield return new MsalDeviceCodeTokenProvider(app, logger);
    }
  }
}
