// Stand-in for the Azure Artifacts authentication library's MsalDeviceCodeTokenProvider: a token
// through the device-code sign-in of the application.
using Microsoft.Extensions.Logging;
using Microsoft.Identity.Client;

namespace Microsoft.Artifacts.Authentication
{
  public class MsalDeviceCodeTokenProvider : ITokenProvider
  {
    public MsalDeviceCodeTokenProvider(IPublicClientApplication app, ILogger logger)
    {
      App = app;
    }

    public IPublicClientApplication App { get; }
  }
}
