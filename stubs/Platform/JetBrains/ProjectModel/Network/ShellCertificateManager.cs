// Stand-in for the vendor platform's ShellCertificateManager: the HTTP clients of the product check
// servers' certificates as the runtime does.
using System.Net.Http;
using JetBrains.Application;

namespace JetBrains.ProjectModel.Network
{
  [ShellComponent]
  public class ShellCertificateManager
  {
    public HttpClientHandler CreateHttpClientHandler() => new HttpClientHandler();
  }
}
