// Stand-in for the vendor platform's IRestRoutingAttribute: a routing attribute that names the HTTP methods it routes.

namespace JetBrains.MelbeTra.Feature.Services.Web.AspRouteTemplates.EndpointsProvider.AspNetHttpEndpoints.AttributeRouting
{
  public interface IRestRoutingAttribute
  {
  }
}
