// Stand-in for the vendor platform's ISourceRoutingAttribute: a routing attribute that gives a route's template from its source.

namespace JetBrains.MelbeTra.Feature.Services.Web.AspRouteTemplates.EndpointsProvider.AspNetHttpEndpoints.AttributeRouting
{
  public interface ISourceRoutingAttribute
  {
  }
}
