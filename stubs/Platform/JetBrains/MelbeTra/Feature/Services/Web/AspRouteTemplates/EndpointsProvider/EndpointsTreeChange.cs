// Stand-in for the vendor platform's EndpointsTreeChange: the change that a provider's endpoints tree
// reports to the change manager.

namespace JetBrains.MelbeTra.Feature.Services.Web.AspRouteTemplates.EndpointsProvider
{
  public sealed class EndpointsTreeChange
  {
    public EndpointsTreeChange(string providerName) { ProviderName = providerName; }
    public string ProviderName { get; }
  }
}
