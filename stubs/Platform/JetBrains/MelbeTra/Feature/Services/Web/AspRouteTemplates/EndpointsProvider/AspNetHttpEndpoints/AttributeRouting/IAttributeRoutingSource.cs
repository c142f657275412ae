// Stand-in for the vendor platform's IAttributeRoutingSource: the kind of attribute that routing attributes are made from.

namespace JetBrains.MelbeTra.Feature.Services.Web.AspRouteTemplates.EndpointsProvider.AspNetHttpEndpoints.AttributeRouting
{
  public interface IAttributeRoutingSource
  {
  }
}
