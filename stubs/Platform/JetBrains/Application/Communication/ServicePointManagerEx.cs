// Stand-in for the vendor platform's ServicePointManagerEx: sets the framework's service point
// parameters for the connections that follow, and puts the former ones back when the lifetime ends.
using System.Net;
using System.Net.Security;
using JetBrains.Lifetimes;

namespace JetBrains.Application.Communication
{
  public static class ServicePointManagerEx
  {
#pragma warning disable SYSLIB0014
    public static void EnsureParameters(Lifetime lifetime, string owner, bool expect100Continue, SecurityProtocolType securityProtocol,
      RemoteCertificateValidationCallback serverCertificateValidationCallback)
    {
      var (oldExpect, oldProtocol, oldCallback) = (ServicePointManager.Expect100Continue, ServicePointManager.SecurityProtocol, ServicePointManager.ServerCertificateValidationCallback);
      lifetime.Bracket(() =>
      {
        ServicePointManager.Expect100Continue = expect100Continue;
        ServicePointManager.SecurityProtocol = securityProtocol;
        ServicePointManager.ServerCertificateValidationCallback = serverCertificateValidationCallback;
      }, () =>
      {
        ServicePointManager.Expect100Continue = oldExpect;
        ServicePointManager.SecurityProtocol = oldProtocol;
        ServicePointManager.ServerCertificateValidationCallback = oldCallback;
      });
    }
#pragma warning restore SYSLIB0014
  }
}
