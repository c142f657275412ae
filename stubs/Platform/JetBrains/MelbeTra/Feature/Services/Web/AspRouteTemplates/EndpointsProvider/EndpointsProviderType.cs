// Stand-in for the vendor platform's EndpointsProviderType: the kind of code model that provides web
// endpoints.

namespace JetBrains.MelbeTra.Feature.Services.Web.AspRouteTemplates.EndpointsProvider
{
  public enum EndpointsProviderType
  {
    AspNetCore
  }
}
