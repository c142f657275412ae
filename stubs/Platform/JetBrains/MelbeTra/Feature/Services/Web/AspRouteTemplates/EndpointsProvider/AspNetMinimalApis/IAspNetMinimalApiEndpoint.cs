// Stand-in for the vendor platform's IAspNetMinimalApiEndpoint: an endpoint that a minimal API's call maps.

namespace JetBrains.MelbeTra.Feature.Services.Web.AspRouteTemplates.EndpointsProvider.AspNetMinimalApis
{
  public interface IAspNetMinimalApiEndpoint : IEndpoint
  {
    IAspNetMinimalApiDeclaration Declaration { get; }
  }
}
