// Stand-in for the vendor platform's WebProxySettingsReader: the web proxy the IDE's settings name,
// here the system's (as its environment sets it).
using System.Net;
using System.Net.Http;

namespace JetBrains.Application.Communication
{
  [ShellComponent]
  public class WebProxySettingsReader
  {
    public IWebProxy GetWebProxy() => HttpClient.DefaultProxy;
  }
}
