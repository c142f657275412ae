// Stand-in for the vendor platform's HttpClientHandlerPatcher: sets up an HTTP client's handler as the
// IDE's network settings say (proxy, certificates); the stand-in keeps the system's.
using System.Net.Http;

namespace JetBrains.Util.Networking
{
  public class HttpClientHandlerPatcher
  {
    public virtual void Patch(HttpClientHandler handler) { }
  }
}
