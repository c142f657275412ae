// Stand-in for the vendor platform's IRoutingAttribute: an attribute of the code that routes web requests to the method or class it sits on.

namespace JetBrains.MelbeTra.Feature.Services.Web.AspRouteTemplates.EndpointsProvider.AspNetHttpEndpoints.AttributeRouting
{
  public interface IRoutingAttribute
  {
  }
}
